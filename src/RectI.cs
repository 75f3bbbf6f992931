/*
 * A mutable integer rectangle in a top-left coordinate system, where right and bottom are greater
 * than left and top for a positive size. Width and height are the edge differences, and the
 * helpers compute centres, hit-test points, move or shrink the edges, and convert to a Unity Rect
 * or a translation matrix.
 */
using UnityEngine;

public class RectI
{
    public int left;
    public int top;
    public int right;
    public int bottom;

    protected Rect rect;
    protected Matrix4x4 topLeftIndentMatrix;

    public RectI()
    {
        left = 0;
        top = 0;
        right = 0;
        bottom = 0;

        rect = new Rect();
    }

    public RectI(int left, int top, int right, int bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;

        rect = new Rect();
    }

    public RectI(RectI copy)
    {
        this.left = copy.left;
        this.top = copy.top;
        this.right = copy.right;
        this.bottom = copy.bottom;

        rect = new Rect();
    }

    public int width()
    {
        return right - left;
    }

    public int height()
    {
        return bottom - top;
    }

    public void set(int left, int top, int right, int bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    public void set(RectI other)
    {
        this.left = other.left;
        this.top = other.top;
        this.right = other.right;
        this.bottom = other.bottom;
    }

    /// <summary>
    /// Integer division truncates, so left 0 and right 5 give 2; exactCenterX gives 2.5.
    /// </summary>
    public int centerX()
    {
        return (this.left + this.right) / 2;
    }

    public int centerY()
    {
        return (this.top + this.bottom) / 2;
    }

    public float exactCenterX()
    {
        return ((float)this.left + (float)this.right) / 2.0f;
    }

    public float exactCenterY()
    {
        return ((float)this.top + (float)this.bottom) / 2.0f;
    }

    public bool contains(int x, int y) {
        // All four edges are inclusive, so a rectangle from 0 to 10 contains x = 10.
        if (x >= this.left && x <= this.right && y >= this.top && y <= this.bottom)
        {
            return true;
        }
        
        return false;
    }

    public void offset(int dx, int dy)
    {
        this.left += dx;
        this.top += dy;
        this.right += dx;
        this.bottom += dy;
    }

    /// <summary>
    /// Moves every edge inward, so 0,0,10,10 indented by 3 becomes 3,3,7,7, with width 4.
    /// </summary>
    public void indent(int indent)
    {
        this.left += indent;
        this.top += indent;
        this.right -= indent;
        this.bottom -= indent;
    }

    /// <summary>
    /// Refills the cached Rect from the edges on each call. Rect is a struct, so the caller
    /// receives a copy.
    /// </summary>
    public Rect asUnityRect()
    {
        rect.x = left;
        rect.y = top;
        rect.width = width();
        rect.height = height();
        return rect;
    }

    public Matrix4x4 getTopLeftIndentMatrix()
    {
        // Translation only, to the top-left corner, with no rotation and unit scale.
        return Matrix4x4.TRS(new Vector3(left, top, 0f), Quaternion.identity, Vector3.one);
    }
}
