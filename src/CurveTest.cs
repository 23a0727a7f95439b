/*
 * On C, grid-searches b, n and h so that Evaluate fits the weighted samples in yFit, with k
 * derived by CalcK, then logs each sample's fitted and target value.
 */
using UnityEngine;
public partial class CurveTest : MonoBehaviour {
    private void Update () {
        if(Input.GetKeyDown(KeyCode.C)){
            float best = float.MaxValue;
            if(fit){
                float bestB = 0f;
                float bestN = 0f;
                float bestH = 0f;
                for(int _b = 0; _b < 100; _b++){
                    for(int _n = 0; _n < 100; _n++){
                        for(int _h = 0; _h < 100; _h++){
                            b = bStart + (bEnd - bStart) / 100 * _b;
                            n = nStart + (nEnd - nStart) / 100 * _n;
                            h = hStart + (hEnd - hStart) / 100 * _h;
                            k = CalcK();
                            float summ = 0f;
                            for(int i = 0; i < yFit.Length; i++){
                                // Samples sit at x = 0, 1, 2 and so on, and weight scales the
                                // residual before it is squared.
                                float r = (yFit[i] - Evaluate(i)) * weight[i];
                                summ += r * r;
                            }
                            // Strict less-than keeps the first of equal sums, and a NaN sum never
                            // wins.
                            if(summ < best){
                                best = summ;
                                bestB = b;
                                bestN = n;
                                bestH = h;
                            }
                        }
                    }
                }
                b = bestB;
                n = bestN;
                h = bestH;
            }
            // Without this, k would keep the last grid point's value instead of the best one's.
            k = CalcK();
            string log = string.Format("Best fit: {0}, b = {1}, n = {2}, k = {3}, h = {4}, x0 = {5}, y0 = {6}\n", best, b, n, k, h, x0, y0);
            for(int i = 0; i < yFit.Length; i++){
                log += string.Empty
                    + i + " = " + Evaluate(i) + " (" + yFit[i] + ")\n";
            }
            Debug.Log(log);
        }
    }
    public float Evaluate(float x){
        // At x = 0 the exponential is 1, so the curve starts at y0, and for positive k it tends to
        // h - b.
        return (y0 + b - h) * Mathf.Exp(-k * Mathf.Pow(x, n)) - b + h;
    }
    
    public float CalcK(){
        // Makes exp(-k·x0^n) equal b/(y0+b), so with h = 0 Evaluate(x0) comes out as exactly 0.
        return -Mathf.Log(b / (y0 + b)) / Mathf.Pow(x0, n);
    }
}
