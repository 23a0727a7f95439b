/// <summary>
/// Lists seven trigger kinds, from step and movement events to a timer.
/// </summary>
public enum SkillAIEvaluationTrigger
{
    OnStepStart,
    OnStepEnd,
    OnMovementEnd,
    OnEnemyMovementStarted,
    OnAllyMovementStarted,
    OnEnemyPreAttack,
    Timer
}
