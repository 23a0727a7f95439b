/*
 * Samples one Bezier curve that uses every input point as a control point, from the first point to
 * the last.
 */
using System.Collections.Generic;
using UnityEngine;

public class Curver : MonoBehaviour
{
    public static Vector3[] MakeSmoothCurve(Vector3[] arrayToCurve, float smoothness)
    {   
        List<Vector3> points;  
        List<Vector3> curvedPoints; 
        int pointsLength = 0;
        int curvedLength = 0;

        if(smoothness < 1.0f) 
        {
            smoothness = 1.0f;
        }

        pointsLength = arrayToCurve.Length;
        // The loop emits pointsLength times round(smoothness) samples. For example, 4 points with
        // smoothness 2.4 give a curvedLength of 7 and 8 samples at t = 0, 1/7, …, 1. An empty
        // array gives a capacity of -1, which List rejects by throwing.
        curvedLength = (pointsLength * Mathf.RoundToInt (smoothness)) - 1;
        curvedPoints = new List<Vector3>(curvedLength); 

        float t = 0.0f;
        
        for(int pointInTimeOnCurve = 0; pointInTimeOnCurve < curvedLength + 1; pointInTimeOnCurve++) 
        {
            t = Mathf.InverseLerp(0, curvedLength, pointInTimeOnCurve);

            // Each sample needs a fresh copy, because the de Casteljau pass below overwrites the
            // list in place and leaves that sample's curve point at index 0.
            points = new List<Vector3>(arrayToCurve);

            for(int j = pointsLength - 1; j > 0; j--) 
            {
                for(int i = 0; i < j; i++) 
                {
                    points[i] = (1 - t) * points[i] + t * points[i + 1];
                }
            }

            curvedPoints.Add(points[0]);
        }
        
        return(curvedPoints.ToArray());
    }
}
