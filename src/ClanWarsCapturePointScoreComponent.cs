/*
 * Shows a capture point's score for two teams from one signed score: the sign picks which team is
 * ahead, and reaching that team's dead zone switches on its highlight colors, background and
 * laurel. Configure fills in names, flags and colors. It then works out a starting bar value for
 * each team that removes the latest user score, and SetBars snaps both bars to those values.
 * ScoreAnimation then builds a DOTween sequence that shows a "+N" label and runs the bars from
 * those starts to the final scores. Each Configure call kills the stored sequence before building
 * a new one.
 */
using DG.Tweening;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointScoreComponent : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Configure(
        ClanWarsCapturePoint.TeamCapturePointOptions _myTeamOptions,
        ClanWarsCapturePoint.TeamCapturePointOptions _enemyOptions,
        int _score,
        int _latestUserScore
    ) {
        // The signed _score is split into these two magnitudes, and at most one of them ends up
        // nonzero.
        int scoreMyTeam = 0;
        int scoreEnemyTeam = 0;
        int myTeamInitialScoreForBar = 0;
        int enemyTeamInitialScoreForBar = 0;
        bool animationNeededForMyTeam = false;
        bool animationNeededForEnemyTeam = false;

        ClanWarDetails.WarTeamData enemyTeam = ClanWarsManager.Instance.EnemyTeam;
        ClanWarDetails.WarTeamData myTeam = ClanWarsManager.Instance.MyTeam;

        myteamName.text = myTeam.teamName;
        myteamName.ArabicFix();
        myteamFlag.RefreshContent(myTeam.bannerBase64, Clan.GetLevel());

        enemyFlag.RefreshContent(enemyTeam.bannerBase64, Clan.CalculateLevel(enemyTeam.xp));
        enemyName.text = enemyTeam.teamName;
        enemyName.ArabicFix();

        // Starts from the neutral look; the branches below change it only when a team's score is
        // at or past its dead zone.
        swordsBackground.color = noOneOwnTheCapturePoint;
        myteamClampText.color = colorTextLessThanDeadZone;
        myTeamDeadZoneText.color = colorTextLessThanDeadZone;
        myTeamBackground.enabled = false;
        myTeamLaurel.enabled = false;
        enemyDeadZoneText.color = colorTextLessThanDeadZone;
        enemyClampText.color = colorTextLessThanDeadZone;
        enemyBackground.enabled = false;
        enemyLaurel.enabled = false;

        scoreMyTeam = 0;
        scoreEnemyTeam = 0;

        // A positive score belongs to my team, a negative one to the enemy, and zero to nobody.
        // For example, _score -7 with an enemy deadZone of 5 gives scoreEnemyTeam 7 and highlights
        // the enemy side.
        if (_score > 0)
        {
            scoreMyTeam = _score;

            // The comparison is inclusive, so a score exactly equal to deadZone already counts as
            // owning the point.
            if (scoreMyTeam >= _myTeamOptions.deadZone)
            {
                swordsBackground.color = myTeamOwnTheCapturePoint;
                myteamClampText.color = colorTextMoreThanDeadZone;
                myTeamDeadZoneText.color = colorTextMoreThanDeadZone;
                myTeamBackground.enabled = true;
                myTeamLaurel.enabled = true;

                enemyDeadZoneText.color = colorTextLessThanDeadZone;
                enemyClampText.color = colorTextLessThanDeadZone;
                enemyBackground.enabled = false;
                enemyLaurel.enabled = false;
            }
        }
        else
        {
            if (_score < 0)
            {
                scoreEnemyTeam = Mathf.Abs(_score);

                if (scoreEnemyTeam >= _enemyOptions.deadZone)
                {
                    swordsBackground.color = enemyOwnTheCapturePoint;
                    enemyDeadZoneText.color = colorTextMoreThanDeadZone;
                    enemyClampText.color = colorTextMoreThanDeadZone;
                    enemyBackground.enabled = true;
                    enemyLaurel.enabled = true;

                    myteamClampText.color = colorTextLessThanDeadZone;
                    myTeamDeadZoneText.color = colorTextLessThanDeadZone;
                    myTeamBackground.enabled = false;
                    myTeamLaurel.enabled = false;
                }
            }
            else
            {
                swordsBackground.color = noOneOwnTheCapturePoint;
                enemyDeadZoneText.color = colorTextLessThanDeadZone;
                enemyClampText.color = colorTextLessThanDeadZone;
                enemyBackground.enabled = false;
                enemyLaurel.enabled = false;

                myteamClampText.color = colorTextLessThanDeadZone;
                myTeamDeadZoneText.color = colorTextLessThanDeadZone;
                myTeamBackground.enabled = false;
                myTeamLaurel.enabled = false;
            }
        }

        // Kill(false) stops the running sequence without jumping its tweens to their end values,
        // so old tweens stop writing to the bars and labels that are set below.
        if (scoreAnimationSeq != null)
        {
            scoreAnimationSeq.Kill(false);
        }

        // The start values back out the user's contribution. For example, scoreMyTeam 10 with
        // latest 4 starts my bar at 6 and animates it to 10.
        if (_latestUserScore > 0)
        {
            if (scoreMyTeam > 0)
            {
                myTeamInitialScoreForBar = scoreMyTeam - _latestUserScore;
                animationNeededForMyTeam = true;

                // If the user's points exceed my team's score, the point was crossed over. With
                // scoreMyTeam 3 and latest 5, my bar starts at 0 and the enemy bar starts at 2,
                // then animates down to scoreEnemyTeam, which is 0.
                if (myTeamInitialScoreForBar < 0)
                {
                    myTeamInitialScoreForBar = 0;
                    animationNeededForEnemyTeam = true;
                    enemyTeamInitialScoreForBar = Mathf.Abs(scoreMyTeam - _latestUserScore);
                }
            }
            else
            {
                // When the enemy leads or the score is zero, the user's points are added to the
                // enemy start. With scoreEnemyTeam 4 and latest 3, the enemy bar starts at 7 and
                // falls to 4; my bar is not animated.
                if (scoreEnemyTeam > 0 || (scoreMyTeam == 0 && scoreEnemyTeam == 0))
                {
                    enemyTeamInitialScoreForBar = scoreEnemyTeam + _latestUserScore;
                    animationNeededForEnemyTeam = true;
                }
            }
        }
        else
        {
            // Without a positive latest score, the bars show the final scores at once, and
            // ScoreAnimation adds nothing.
            myTeamInitialScoreForBar = scoreMyTeam;
            enemyTeamInitialScoreForBar = scoreEnemyTeam;
        }

        // update progress bars value
        SetBars(
            true,
            _myTeamOptions.scoreClamp,
            _myTeamOptions.deadZone,
            myTeamInitialScoreForBar
        );
        SetBars(
            false,
            _enemyOptions.scoreClamp,
            _enemyOptions.deadZone,
            enemyTeamInitialScoreForBar
        );

        // configure score value and start animations
        if (optionalLabelForLatestUserScore != null)
        {
            // The label is hidden here and is shown again only in ScoreAnimation, when there is a
            // positive latest score.
            optionalLabelForLatestUserScore.gameObject.SetActive(false);
        }

        ScoreAnimation(
            _myTeamOptions,
            _enemyOptions,
            _latestUserScore,
            scoreMyTeam,
            scoreEnemyTeam,
            myTeamInitialScoreForBar,
            enemyTeamInitialScoreForBar,
            animationNeededForMyTeam,
            animationNeededForEnemyTeam
        );
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ScoreAnimation(
        ClanWarsCapturePoint.TeamCapturePointOptions _myTeamOptions,
        ClanWarsCapturePoint.TeamCapturePointOptions _enemyOptions,
        int _latestUserScore,
        int scoreMyTeam,
        int scoreEnemyTeam,
        int myTeamInitialScoreForBar,
        int enemyTeamInitialScoreForBar,
        bool animationNeededForMyTeam,
        bool animationNeededForEnemyTeam
    )
    {
        // Sequence order: the label scales and fades in together over 0.6 s, then fades out over
        // 0.6 s. After that comes the enemy bar group, if needed, and then my team's group, each
        // lasting 1.15 s.
        if (_latestUserScore > 0)
        {
            optionalLabelForLatestUserScore.gameObject.SetActive(true);
            optionalLabelForLatestUserScore.text = string.Format("+{0}", _latestUserScore);
            optionalLabelForLatestUserScore.color = userLastScoreLabelColor;

            scoreAnimationSeq = DOTween.Sequence();

            float duration = 0.6f;
            // From() makes the tween start at 1.5 times the label's size and end at its current
            // scale.
            Tweener scaleLabelTween = optionalLabelForLatestUserScore
                .transform
                .DOScale(Vector3.one * 1.5f, duration).From().SetEase(Ease.InExpo);
            Tweener fadeInLabel = optionalLabelForLatestUserScore
                .DOFade(0f, duration).From().SetEase(Ease.InExpo);
            // This fade goes from the current alpha to 0 and is appended after the fade-in, so it
            // starts once the label is fully visible.
            Tweener fadeOutLabel = optionalLabelForLatestUserScore
                .DOFade(0f, duration).SetEase(Ease.InExpo);

            scoreAnimationSeq.Append(scaleLabelTween);
            scoreAnimationSeq.Join(fadeInLabel);

            scoreAnimationSeq.Append(fadeOutLabel);

            if (animationNeededForEnemyTeam)
            {
                BarAnimation(
                    false,
                    _enemyOptions,    
                    enemyTeamInitialScoreForBar,
                    scoreEnemyTeam,
                    ref scoreAnimationSeq
                );
            }

            if (animationNeededForMyTeam)
            {
                BarAnimation(
                    true,
                    _myTeamOptions,
                    myTeamInitialScoreForBar,
                    scoreMyTeam,
                    ref scoreAnimationSeq
                );
            }

            scoreAnimationSeq.Play();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void BarAnimation(
        bool _isPlayer,
        ClanWarsCapturePoint.TeamCapturePointOptions _teamOptions,
        int _initialScore,
        int _teamScore,
        ref Sequence _animationSeq
    )
    {
        // Picks the clamp label and bar slider for the chosen side; this is the same mapping
        // SetBars uses.
        Text clampTextLabel;
        Slider bar;
        if (_isPlayer)
        {
            clampTextLabel = myteamClampText;
            bar = myTeamSlider;
        }
        else
        {
            clampTextLabel = enemyClampText;
            bar = enemySlider;
        }

        int maxPoints = _teamOptions.scoreClamp;
        int initialScore = _initialScore;

        // Both ends are normalized to scoreClamp and clamped to 0..1. With scoreClamp 20, a score
        // of 30 fills the bar (1), and a score of 8 gives 0.4.
        float animatedScoreValue = Mathf.Clamp01((float)_teamScore / maxPoints);
        float initialValue = Mathf.Clamp01((float)(initialScore) / maxPoints);
        // ANIMATE CLAMP TEXT
        Tweener sectionLabelTween = DOTween.To(
                () => { return initialScore; }, x => { initialScore = x; },
                _teamScore, 1.15f
        ).SetEase(Ease.Linear);

        // The tween steps the captured local initialScore as an integer, and OnUpdate rewrites the
        // label as "current/max" every frame. The number itself is not clamped, so it can go above
        // max.
        sectionLabelTween.OnUpdate(() => clampTextLabel.text = string.Format("{0}/{1}", initialScore.ToString(), maxPoints.ToString()));

        // The bar is set to its start value right away, because the sequence holds back this tween
        // until the earlier steps have finished.
        bar.value = initialValue;

        Tweener barTween = bar.DOValue(animatedScoreValue, 1.15f);

        // Append followed by Join makes the bar fill and the counting label run together for the
        // same 1.15 s.
        _animationSeq.Append(barTween);
        _animationSeq.Join(sectionLabelTween);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetBars(bool _myTeam,
        int _maxPoints, int _deadPoints, int _score)
    {
        Text clampTextLabel;
        Text deadZoneTextLabel;
        Slider barSlider;
        Slider deadZoneBarSlider;
        if (_myTeam)
        {
            clampTextLabel = myteamClampText;
            deadZoneTextLabel = myTeamDeadZoneText;
            barSlider = myTeamSlider;
            deadZoneBarSlider = myTeamDeadZoneSlider;
        }
        else
        {
            clampTextLabel = enemyClampText;
            deadZoneTextLabel = enemyDeadZoneText;
            barSlider = enemySlider;
            deadZoneBarSlider = enemyDeadZoneSlider;
        }

        // Sets both widgets at once with no animation. With scoreClamp 20, deadZone 5 and score 8,
        // the label reads "8/20", the bar sits at 0.4, the dead-zone text reads "5" and its slider
        // sits at 0.25.
        clampTextLabel.text = string.Format("{0}/{1}",
            _score.ToString(), _maxPoints.ToString());
        deadZoneTextLabel.text = _deadPoints.ToString();
        barSlider.value = Mathf.Clamp01((float)_score / _maxPoints);
        // Unlike the score bar, the dead-zone position is not clamped before it is assigned.
        deadZoneBarSlider.value = (float)_deadPoints / _maxPoints;
    }
}
