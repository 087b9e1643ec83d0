/*
 * Small mutable holders: an integer point, a class holding render-mode constants and no state, and
 * an integer rectangle with copy, set, containment and equality helpers.
 */
using UnityEngine;

public sealed class Point
{
	
	public int x, y;
	
	public Point ( int newX, int newY ) 
	{
		x = newX;
		y = newY;
	}
	
}

public class Quad 
{
	public const int RENDER_MODE_NORMAL = 0;
	public const int RENDER_MODE_ADD = 1;
	public const int RENDER_MODE_MULTIPLY = 2;
	public const int RENDER_MODE_SCREEN = 3;
	public const int RENDER_MODE_ADD_STRANGE = 4;
	public const int RENDER_MODE_EXTRA = 5;
	
	public Quad ( ) 
	{
		
	}
}


public sealed class Rectangle 
{
	public int width, height, x, y;
	
	public Rectangle ( ) {
		this.x = this.y = this.width = this.height = 0;
	}
	
	public Rectangle ( int new_x, int new_y, int new_width, int new_height ) 
	{
		this.x = new_x;
		this.y = new_y;
		this.width = new_width;
		this.height = new_height;
	}
	
	public Rectangle ( Rectangle sourceRec ) 
	{
		this.x = sourceRec.x;
		this.y = sourceRec.y;
		this.width = sourceRec.width;
		this.height = sourceRec.height;
	}
	
	public Rectangle clone ( ) 
	{
		// Copies through the copy constructor, so changing the result leaves this rectangle
		// unchanged.
		return new Rectangle ( this );
	}

	public void set ( Rectangle sourceRec )
	{
		this.x = sourceRec.x;
		this.y = sourceRec.y;
		this.width = sourceRec.width;
		this.height = sourceRec.height;
	}
	
	public void set ( int x, int y, int width, int height )
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
	
	public void setPos ( int _x, int _y ) 
	{
		x = _x;
		y = _y;
	}
	
	public void setSize ( int w, int h ) 
	{
		this.width  = w;
		this.height = h; 
	}
	
	/// <summary>
	/// Edges count as inside. With x=10 and width=20, any point x from 10 to 30 passes the
	/// horizontal checks. A negative width or height makes every point fail, because no value can
	/// be both at least x and at most x plus a negative size.
	/// </summary>
	public bool inside ( float x, float y )
	{
		if ( this.x > x ) 
		{
			return false;
		}
		if ( this.y > y ) 
		{
			return false;
		}
		if ( x > this.width + this.x )
		{
			return false;
		}
		
		if ( y > height + this.y ) 
		{
			return false;
		}
		
		return true;
	}
	
	public bool equals ( Rectangle other ) 
	{
		// Compares field by field; passing null throws because other's fields are read directly.
		return ( x == other.x && y == other.y && width == other.width && height == other.height );
	}
}
