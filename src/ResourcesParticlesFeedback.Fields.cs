using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class ResourcesParticlesFeedback
{
    public static Dictionary<string, int> RESOURCES_COUNTER_DICT;
    protected List<ActiveEffect> activeEffects = new List<ActiveEffect>();
    public Canvas canvas;
    public ResourceParticlePair[] particlesCollection = new ResourceParticlePair[0];
    public int particlesLayer;
    public float speed;
    public AnimationCurve speedCurve;
    protected partial class ActiveEffect
    {
        public Vector3 destination;
        public float maxSqrDistanceToTarget;
        public Vector3 origin;
        public ParticleSystem.Particle[] particleArray;
        public UnityEngine.ParticleSystem particles;
        public int particlesCount;
        public float resourcesStep;
        public ResourceTypes type;

        /// <summary>
        /// Takes a pooled copy of the resource's particles at the origin, flying to the target;
        /// each particle carries an equal share of the quantity. Counted among its resource's effects
        /// under way, so that the last one to end sets the bar to the resource's amount.
        /// </summary>
        public ActiveEffect(ResourceTypes _type, ParticleSystem _particlesPrefab, Vector3 _origin, RectTransform _target, int _particlesCount, int _resourcesQuantity, int _particlesLayer, Transform _parent)
        {
            type = _type;
            origin = _origin;
            destination = _target.position;
            particlesCount = _particlesCount;
            resourcesStep = _particlesCount > 0 ? (float)_resourcesQuantity / _particlesCount : _resourcesQuantity;
            particles = PoolManager.Get<ParticleSystem>(_particlesPrefab.gameObject, _origin, Quaternion.identity);
            particles.transform.SetParent(_parent, true);
            particles.gameObject.layer = _particlesLayer;
            particleArray = new ParticleSystem.Particle[Mathf.Max(1, _particlesCount)];
            maxSqrDistanceToTarget = (destination - origin).sqrMagnitude;
            RESOURCES_COUNTER_DICT[_type.ToString()]++;
        }
    }
    public partial class ResourceParticlePair
    {
        public GFFResourcesBar bar;
        public ParticleSystem particles;
        public int referenceValue;
        public ResourceTypes type;
    }
}
