/*
 * Holds a color as alpha, red, green and blue channels, where alpha is given as a percentage.
 */
namespace Zaltatia.UIKit
{
public class ARGB
{
    private int _A=100;
	public int A
    {
        get
        {
            return _A;
        }
        set
        {
            // A percentage of 50 becomes 127, and the result is clamped to 0..255.
            _A = (int)(value / 100d * 255d);
            if (_A < 0) _A = 0;
            if (A > 255) _A = 255;
        }
    }
    public int R=255;
    public int G=255;
    public int B=255;

    public ARGB(int a, int r, int g, int b)
    {
        A = a;
        R = r;
        G = g;
        B = b;
    }
}
}
