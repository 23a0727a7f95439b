using UnityEngine;

/// <summary>
/// Health of a fighter. Damage may take life below zero; the fighter is killed the moment its life
/// first reaches zero or less. A clamp (wounded gladiators) makes part of the max life unreachable.
/// </summary>
public partial class LifeModule : MonoBehaviour
{
    public delegate void KilledHandler(GameObject _who);
    public delegate void LifeChangeHandler(LifeModule _who, float _currentLife, float _previous, float _percentage);

    public event KilledHandler OnKill;
    public event LifeChangeHandler OnLifeChange;

    public float maxValue = 100f;
    public float currentLife = 100f;
    public bool invulnerable;

    private float maxLifeClamp = 1f;

    public float maxLife { get { return maxValue; } }

    public float GetMaxLife()
    {
        return maxValue;
    }

    public float GetCurrentLife()
    {
        return currentLife;
    }

    public float GetPercentage()
    {
        return maxValue > 0f ? currentLife / maxValue : 0f;
    }

    public float GetMaxLifeClamp()
    {
        return maxLifeClamp;
    }

    public bool LifeIsMax()
    {
        return currentLife >= maxValue * maxLifeClamp;
    }

    public bool IsDead()
    {
        return currentLife <= 0f;
    }

    public void SetMaxLife(float _maxLife)
    {
        maxValue = _maxLife;
        SetLife(maxValue * maxLifeClamp);
    }

    /// <summary>
    /// Only this share of the max life can be reached from now on.
    /// </summary>
    public void ClampMaxLife(float _normalizedMaxLife)
    {
        maxLifeClamp = Mathf.Clamp01(_normalizedMaxLife);
        if (currentLife > maxValue * maxLifeClamp)
            SetLife(maxValue * maxLifeClamp);
    }

    public void SetLifeProgress(float _progress)
    {
        SetLife(maxValue * _progress);
    }

    public void SetLife(float _life)
    {
        ChangeLife(Mathf.Min(_life, maxValue * maxLifeClamp));
    }

    public void AddLife(float _life)
    {
        // The dead are not healed.
        if (IsDead())
            return;
        SetLife(currentLife + _life);
    }

    public void DoDamage(float _damage)
    {
        bool wasAlive = !IsDead();
        ChangeLife(currentLife - _damage);
        if (wasAlive && IsDead() && OnKill != null)
            OnKill(gameObject);
    }

    private void ChangeLife(float _life)
    {
        float previous = currentLife;
        currentLife = _life;
        if (OnLifeChange != null)
            OnLifeChange(this, currentLife, previous, GetPercentage());
    }
}
