/*
 * Abstract score tracker keyed by an enum value, comparing a running Value against an original
 * reference value, its points and its medal. Subclasses define how a value maps to points and to a
 * medal. Value starts at zero and changes only through AddOrSubstractValue, which raises
 * OnScoreChange. Points, record checks and the current medal are recomputed from Value on each
 * call.
 */
using System;

public abstract class BravoScore<E> where E : struct, IConvertible, IFormattable, IComparable
{
  public event BravoScore<E>.ScoreChangeHandler OnScoreChange;

  public E ScoreType { get; private set; }

  public BravoScore<E>.MeasureTypeEnum MeasureType { get; private set; }

  public float Value { get; private set; }

  public float OriginalValue { get; private set; }

  public int OriginalPoints { get; private set; }

  public int Multiplier { get; private set; }

  public bool HighestIsBetter { get; private set; }

  public BravoScore<E>.MedalTypes OriginalMedal { get; private set; }

  /// <summary>
  /// Chains with zero points, then derives OriginalPoints from the original value. The abstract
  /// override runs before any subclass constructor body, so it must not depend on subclass fields.
  /// </summary>
  public BravoScore(
    E _type,
    BravoScore<E>.MeasureTypeEnum _measureType,
    float _originalValue,
    bool _highestIsBetter)
    : this(_type, _measureType, _originalValue, 0, _highestIsBetter)
  {
    this.OriginalPoints = this.CalculateScorePoints(_originalValue);
  }

  public BravoScore(
    E _type,
    BravoScore<E>.MeasureTypeEnum _measureType,
    float _originalValue,
    int _originalPoints,
    bool _highestIsBetter)
  {
    // The generic constraint cannot require an enum, so this is checked at runtime.
    if (!typeof (E).IsEnum)
      throw new ArgumentException("E must be an enumerated type");
    this.ScoreType = _type;
    this.MeasureType = _measureType;
    this.OriginalValue = _originalValue;
    this.OriginalPoints = _originalPoints;
    this.Value = 0.0f;
    this.Multiplier = 1;
    this.HighestIsBetter = _highestIsBetter;
    // GetMedal is also an override called from the base constructor.
    this.OriginalMedal = this.GetMedal(this.OriginalValue);
  }

  protected abstract int CalculateScorePoints(float _value);

  public void SetMultiplier(int _multiplier)
  {
    // Zero or negative values are ignored and the previous multiplier is kept, so Multiplier stays
    // at least 1.
    if (_multiplier <= 0)
      return;
    this.Multiplier = _multiplier;
  }

  public bool IsNewRecord(bool _affectMultiplier = false)
  {
    // Strictly greater: equal points are not a record. With multiplier 2, 40 raw points count as
    // 80 against 50 original points only when _affectMultiplier is true.
    return this.GetPoints(_affectMultiplier) > this.OriginalPoints;
  }

  public void AddOrSubstractValue(float _quantity)
  {
    this.Value += _quantity;
    // The event fires after every change, including a zero quantity.
    if (this.OnScoreChange == null)
      return;
    this.OnScoreChange(this);
  }

  public int GetPoints(bool _affectMultiplier)
  {
    int points = this.CalculateScorePoints(this.Value);
    if (_affectMultiplier)
      points *= this.Multiplier;
    return points;
  }

  public abstract BravoScore<E>.MedalTypes GetMedal(float _value);

  public override string ToString()
  {
    return string.Format("[BravoScore: ScoreType={0}, Value={1}, Points={2}, Multiplier=x{3}]", this.ScoreType, this.Value, this.CalculateScorePoints(this.Value), this.Multiplier);
  }

  public string GetKey()
  {
    return this.ScoreType.ToString();
  }

  public BravoScore<E>.MedalTypes GetCurrentMedal()
  {
    return this.GetMedal(this.Value);
  }

  public enum MeasureTypeEnum
  {
    TIME,
    DISTANCE,
    UNIT,
    NONE,
  }

  public enum MedalTypes
  {
    GOLD,
    SILVER,
    BRONZE,
    NONE,
  }

  public delegate void ScoreChangeHandler(BravoScore<E> _bravoScore);
}
