/*
 * Gives each MonoBehaviour type T one shared instance, reached through the static instance
 * property. The getter reuses a live instance, else finds one in the loaded scenes, else creates a
 * GameObject with T attached and sends it SingletonInstanceCreated, which FailCounter uses to load
 * its saved data. Awake lets a persistent copy claim the static slot and survive scene loads, and
 * destroys later copies.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Threading;

namespace DRAVOLIN
{
	public partial class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		#region PUBLIC_METHODS

		public static T instance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @lock = _lock;
				Monitor.Enter(@lock);
				try
				{
					// Unity's bool conversion also treats a destroyed object as missing, so a
					// stale reference is looked up again.
					if (!_instance)
					{
						_instance = (T)FindObjectOfType(typeof(T));
						if (_instance == null)
						{
							GameObject singletonObject = new GameObject("_" + typeof(T).ToString());
							_instance = singletonObject.AddComponent<T>();
							// DontRequireReceiver lets types without this method be created
							// without an error.
							singletonObject.SendMessage("SingletonInstanceCreated", SendMessageOptions.DontRequireReceiver);
						}
					}

					return _instance;
				}
				finally
				{
					Monitor.Exit(@lock);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool HasInstance()
        {
            return _instance != null;
        }

		#endregion // PUBLIC_METHODS


		#region PRIVATE_METHODS

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Awake()
        {
			PersistantCheck();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnDestroy()
        {
			_instance = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void PersistantCheck()
        {
            if (isPersistant)
            {
                gameObject.name = "_Persistant" + typeof(T).ToString();
                if ((bool)_instance)
                {
                    // Comparing GameObject ids lets the object already holding the slot keep
                    // itself, while any other copy destroys its whole GameObject.
                    if (_instance.gameObject.GetInstanceID() != gameObject.GetInstanceID())
                    {
                        Destroy(gameObject);
                    }
                }
                else
                {
                    if (transform.parent == null)
                    {
                        // Unity only keeps root objects across loads, so a child copy is
                        // registered without being marked.
                        DontDestroyOnLoad(gameObject);
                    }

                    _instance = gameObject.GetComponent<T>();
                    SendMessage("SingletonInstanceCreated", SendMessageOptions.DontRequireReceiver);
                }
            }
        }

		#endregion // PRIVATE_METHODS

		#region PUBLIC_FIELDS
		private static T _instance;
		private static object _lock;

		/// <summary>A persistent singleton survives scene loads and destroys later copies of itself.</summary>
		public bool isPersistant = true;

		static Singleton()
        {
            _lock = new object();
            _instance = null;
		}

		#endregion // PUBLIC_FIELDS
	}
}
