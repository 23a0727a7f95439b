/*
 * Draws a rectangular placement outline from four line sprites plus a bottom sprite, and tints
 * them to show whether a spot is free. Setup runs before Attach, scaling the per-unit spacing and
 * size by the grid square size and remembering a home parent. Attach moves the grid under a
 * building and sizes it in grid units. Detach sends it back to that home parent and hides it.
 * SetAvailablePlace recolours the lines and, if enabled, the bottom.
 */
using UnityEngine;

public partial class MovingBuildingGrid : MonoBehaviour
{
	public void Setup(Transform _transform, float _gridSquareSize)
    {
        // A stored home parent means setup already ran, so the per-unit values are not scaled a
        // second time.
        if(originalTr != null)
            return;
        
        // With a square size of 2, both per-unit values double, so every later Attach spaces and
        // stretches the lines twice as far.
        DISTANCE_PER_UNIT *= _gridSquareSize;
        SIZE_PER_UNIT *= _gridSquareSize;
        
        originalTr = _transform;
        originalColor = Color.green;
        
        // The grid starts parked under its home parent and hidden until Attach is called.
        Detach();
    }
    
    public void Attach(Transform _parent, int _xSize, int _ySize)
    {
        // The local position and scale are reset so that only the grid-unit sizes below decide the
        // outline.
        base.transform.parent = _parent;
        base.transform.localPosition = Vector3.zero;
        base.transform.localScale = Vector3.one;
        
        // line0 and line3 are the edges along the x axis, one on each side of the centre; if
        // DISTANCE_PER_UNIT were 0.5 and _ySize 3, they sit at z = 1.5 and z = -1.5.
        Vector3 evenPosOffset = new Vector3(0f, 0f, _ySize * DISTANCE_PER_UNIT);
        line0.transform.localPosition = evenPosOffset;
        line3.transform.localPosition = -evenPosOffset;
        
        Vector3 oddPosOffset = new Vector3(_xSize * DISTANCE_PER_UNIT, 0f, 0f);
        line1.transform.localPosition = oddPosOffset;
        line2.transform.localPosition = -oddPosOffset;
        
        
        float xs = _xSize * SIZE_PER_UNIT;
        float ys = _ySize * SIZE_PER_UNIT;
        
        // Edge lines get length from the grid size and a fixed thickness of 0.3.
        Vector3 evenScale = new Vector3(xs, 0.3f, 1f);
        line0.transform.localScale = evenScale;
        line3.transform.localScale = evenScale;
        
        Vector3 oddScale = new Vector3(ys, 0.3f, 1f);
        line1.transform.localScale = oddScale;
        line2.transform.localScale = oddScale;
        
        bottom.transform.localScale = new Vector3(xs, ys, 1f);

        // The colour is forced, so it resets even when the stored flag already says available.
        SetAvailablePlace(true, true);
        
        gameObject.SetActive(true);
    }
    
    public void Detach()
    {
        // The grid is only reparented and hidden once Setup has stored a home parent.
        if(base.transform != null && gameObject != null && originalTr != null)
        {
            base.transform.parent = originalTr;
            
            gameObject.SetActive(false);
        }
    }
    
    public void SetAvailablePlace(bool _isAvailable, bool _forced = false)
    {
        // Unless forced, nothing is recoloured when the state has not changed.
        if(!_forced && isAvailable == _isAvailable)
            return;
        
        isAvailable = _isAvailable;
        
        Color c = isAvailable ? originalColor : notAvailableColor;
        
        line0.color = c;
        line1.color = c;
        line2.color = c;
        line3.color = c;
        
        if(tintBottom)
        {
            SpriteRenderer rend = bottom.GetComponent<SpriteRenderer>();
            Color color = rend.color;
            float a = color.a;
            // Only the RGB channels take the new colour; the bottom sprite keeps its own alpha.
            color = c;
            
            color.a = a;
            rend.color = color;
        }
    }
    
    public void SetOriginalColor(Color _newColor)
    {
        originalColor = _newColor;
    }
}
