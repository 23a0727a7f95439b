/*
 * Builds a two-slice wheel: a prize slice from 360 to 180 and a dead slice from 180 to 0, each
 * with weight 1. The retry curve falls from 1 at 0 to 0 at 1. The test draws 200 stop angles
 * before one retry and 200 after it, then checks the retry counters after NextRound.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SpinTests
{
    static SpinPiece Piece(bool dead, float from, float to)
    {
        var piece = new GameObject(dead ? "dead" : "prize").AddComponent<SpinPiece>();
        piece.prize = new SpinPrize { isDead = dead, realWeight = 1f, visualWeight = 1f };
        piece.initRadialPos = from;
        piece.finalRadialPos = to;
        return piece;
    }

    // The wheel stops inside the slice it picked (15% off each edge); the losing slice fades out as the
    // round's retries add up, by the retry curve.
    [Fact]
    public void TheWheelStopsInsideAPickedSliceAndTheLosingSliceFadesWithRetries()
    {
        Engine.Fresh();
        var spin = new GameObject("Spin").AddComponent<SpinController>();
        spin.deadReductionChancesByRetry = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
        spin.roundSpinPieces = new List<SpinPiece> { Piece(false, 360f, 180f), Piece(true, 180f, 0f) };

        var first = new List<int>();
        for (int i = 0; i < 200; i++) first.Add(spin.GenerateAndGetRewardAngle());
        spin.AddRetry();
        var retried = new List<int>();
        for (int i = 0; i < 200; i++) retried.Add(spin.GenerateAndGetRewardAngle());

        // 15% of a 180-degree slice is 27, so the prize slice allows 207 to 333 and the dead slice
        // allows 27 to 153.
        Assert.All(first, a => Assert.True((a >= 207 && a <= 333) || (a >= 27 && a <= 153), a.ToString()));
        // With 200 draws at equal weight, both slices must come up at least once.
        Assert.Contains(first, a => a <= 153);
        Assert.Contains(first, a => a >= 207);
        // After one retry, every draw lands in the prize slice.
        Assert.All(retried, a => Assert.InRange(a, 207, 333));

        // NextRound resets the round's retries to 0, while actualRetrys keeps the total of 1.
        spin.NextRound();
        Assert.Equal(0, spin.roundRetries);
        Assert.Equal(1, spin.actualRetrys);
    }
}
