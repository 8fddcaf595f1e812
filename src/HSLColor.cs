using UnityEngine;

public struct HSLColor
{
	private float m_h;
	private float m_s;
	private float m_l;
	private float m_a;
	
	// M U T A T O R S (Constructors)
	
	public HSLColor(float h, float s, float l, float a)
	{
		m_h = Mathf.Clamp(h, 0, 360);
		m_s = Mathf.Clamp01 (s);
		m_l = Mathf.Clamp01 (l);
		m_a = Mathf.Clamp01 (a);
	}
	
	
	public HSLColor(float h, float s, float l)
	{
		m_h = Mathf.Clamp(h, 0, 360);
		m_s = Mathf.Clamp01 (s);
		m_l = Mathf.Clamp01 (l);
		m_a = 1;
	}
	
	
	public HSLColor(Color c)
	{
		HSLColor temp = FromRGBA (c);
		m_h = Mathf.Clamp(temp.h, 0, 360);
		m_s = Mathf.Clamp01 (temp.s);
		m_l = Mathf.Clamp01 (temp.l);
		m_a = Mathf.Clamp01 (temp.a);
	}
	
	// A C C E S S O R S
	
	public float h
	{
		get { return m_h; }
		set { m_h = Mathf.Clamp(value, 0, 360); }
	}
	
	public float s
	{
		get { return m_s; }
		set { m_s = Mathf.Clamp01 (value); }
	}
	
	public float l
	{
		get { return m_l; }
		set { m_l = Mathf.Clamp01 (value); }
	}
	
	public float a
	{
		get{ return m_a; }
		set{ m_a = Mathf.Clamp01 (value); }
	}
	
	// F U N C T I O N S ___________________________________________________
	
	// S T A T I C ( S T R U C T O R )
	
	//Color can be converted to HSL, with alpha passed through
	public static HSLColor FromRGBA(Color c)
	{
		float h, s, l;
		float a = c.a;
		
		float min = Mathf.Min( Mathf.Min(c.r, c.g), c.b);
		float max = Mathf.Max( Mathf.Max(c.r, c.g), c.b);
		
		// set the lumanance
		l = (min+max)/2f;
		
		if (min == max) {  // greyscales
			s = 0;
			h = 0;
		} else {
			float range = max - min; // x-axis
			
			// set the x-axis position UP the saturaration axis 
			s = l <= 0.5f ? range / (max + min) : range / (2 - (max + min));
			
			// Slide around our color wheal to get the approximate hue
			h = 0;
			if(c.r == max) {
				h = (c.g - c.b) / range;
			} else if(c.g == max) {
				h = 2 + (c.b - c.r) / range;
			} else if(c.b == max) {
				h = 4 + (c.r - c.g) / range;
			}

            // convert to degrees and wrap into 0 - 360
            h = Mathf.Repeat(h * 60f, 360f);
		}
		
		return new HSLColor(h, s, l, a);
	}
	
	public Color ToRGBA()
	{
		float r, g, b;
		float a = this.a;
		float temp2;
		
		// Are we greater than one half luminance
		if (l <= 0.5f) {
			temp2 = l * (1 + s);
		} else {
			temp2 = (l + s) - (l * s);
		}
		
		float temp1 = 2 * l - temp2;   

		if (s == 0f) {
			r = g = b = l;
		} else {
			r = Value(temp1, temp2, h + 120f);
			g = Value(temp1, temp2, h);
			b = Value(temp1, temp2, h - 120f);
		}
		
		return new Color(r,g,b,a);
	}


    private static float Value(float n1, float n2, float hue)
    {
        // Used for auto-repeat by 360
        hue = Mathf.Repeat(hue, 360f);

		// What is the relative color around the wheel (hue) for the current quadrant?		
		// sixths of the hexagon
		if(hue < 60){
			return n1 + ((n2 - n1) * hue / 60);
		}
		// possible half of the hexagon
		else if (hue < 180) {
			return n2;				
		}		
		// in the third sixths of the hexagon, interpolate towards hue 240.
		else if ( hue < 240) {
			return n1 + (n2 - n1) * (240-hue)/60;
		}		
		return n1;
    }
	
	// O P E R A T O R S
	
	public static implicit operator HSLColor(Color color)
	{
		return FromRGBA(color);
	}

	public static implicit operator Color(HSLColor hslColor)
	{
		return hslColor.ToRGBA();
	}
}
