/*
 * Returns the curve's value at the limiter's normalized position, or zero when a permission
 * component is set and denies it.
 */
using UnityEngine;

public partial class LimiterLoot : MonoBehaviour
{
    #region Query

    public float GetLimiterChance()
    {
        if (m_permissionLoot != null)
        {
            if (m_permissionLoot.HasPermission())
                return m_curve.Evaluate(m_limiterBehabiour.GetNormalizedValue());
            else
                return 0;
        }

        return m_curve.Evaluate(m_limiterBehabiour.GetNormalizedValue());
    }
    #endregion
}
