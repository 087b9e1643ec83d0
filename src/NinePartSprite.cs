/*
 * Builds a resizable frame from nine sprites: four corners at border scale, four edges stretched
 * along one axis, and a center stretched to the requested inner size. setSize scales the pieces
 * and then re-runs Pos, which lays them out around pos, the center's top-left point. Drawing,
 * alpha and colour go to the parts through partList, whose slots match the CENTER to
 * BOTTOM_RIGHT_CORNER constants.
 */
using UnityEngine;
	
public sealed class NinePartSprite : DrawObj {
	
	public const int CENTER =  0;
	public const int LEFT   =  1;
	public const int RIGHT  =  2;
	public const int TOP    =  3;
	public const int BOTTOM =  4;
	public const int TOP_LEFT_CORNER =  5;
	public const int TOP_RIGHT_CORNER =  6;
	public const int BOTTOM_LEFT_CORNER =  7;
	public const int BOTTOM_RIGHT_CORNER =  8;
	
	 
	public const int bleed = 1;
	protected SpriteObjNew  top, bottom, left, right, tlCorner, trCorner, blCorner, brCorner, centerPiece;
	
	protected float  width, height;

	/// <summary>
	/// Slots follow the part constants; Draw walks them in index order, so the center is drawn
	/// first and the corners last.
	/// </summary>
	protected SpriteObjNew[] partList = new SpriteObjNew [ 9 ];
	
	protected bool drawCenter = true;
	
	protected Vec2 borderScale = new Vec2 ( 1.0f, 1.0f );
    
	/// <summary>
	/// Corner arguments come top-left, top-right, bottom-right, then bottom-left. The starting
	/// inner size is the top edge's sprite width by the left edge's sprite height.
	/// </summary>
	public NinePartSprite ( SpriteObjNew _left, SpriteObjNew _top, SpriteObjNew _right, SpriteObjNew _bottom, 
							SpriteObjNew _topLeftCorner, SpriteObjNew _topRightCorner, 
							SpriteObjNew _bottomRightCorner, SpriteObjNew _bottomLeftCorner, 
							SpriteObjNew _center ) 
	{
		
		this.left   = partList [ 1 ] = _left;
		this.top    = partList [ 3 ] = _top;
		this.right  = partList [ 2 ] = _right;
		this.bottom = partList [ 4 ] = _bottom;
		this.tlCorner = partList [ 5 ] = _topLeftCorner;
		this.blCorner = partList [ 7 ] = _bottomLeftCorner;
		this.trCorner = partList [ 6 ] = _topRightCorner;
		this.brCorner = partList [ 8 ] = _bottomRightCorner;
		this.centerPiece = partList [ 0 ] = _center;
		
		setSize ( top.getSpriteWidth ( ), left.getSpriteHeight ( ) );
	}
	
	public void setCenterDraw ( bool _drawCenter ) 
	{
		drawCenter = _drawCenter;
	}
	
	public void setWidth ( float newWidth ) 
	{
		setSize ( newWidth, height );
	}
	
	public void setHeight ( float newHeight ) 
	{
		setSize ( width, newHeight );
	}
	
	public float Height ( ) 
	{
		return height;
	}

	public float Width ( ) 
	{
		return width;
	}
	
	public void BorderScale ( float newScale )
	{
		BorderScale ( newScale, newScale );
	}
	
	public void BorderScale ( float newScaleX, float newScaleY )
	{
		borderScale.set ( newScaleX, newScaleY );
		setSize ( width, height );
	}
	
	public float BorderScaleX ( ) 
	{
		return borderScale.x;
	}
	
	public float BorderScaleY ( ) 
	{
		return borderScale.y;
	}
	
	public void BorderScaleX ( float newX ) {
		BorderScale ( newX, borderScale.y );
	}
	
	public void BorderScaleY ( float newY ) 
	{
		BorderScale ( borderScale.x, newY );
	}
	
	/// <summary>
	/// Subtracts the scaled border thickness from the outer size: with 8-unit left and right edges
	/// at scale 1, a total width of 100 gives an inner width of 84.
	/// </summary>
	public void setSizeTotal ( float newWidth, float newHeight ) 
	{
		setSize ( 	newWidth - ( ( left.getSpriteWidth() + right.getSpriteWidth ( ) ) * borderScale.x ), 
					newHeight - ( (  top.getSpriteHeight() + bottom.getSpriteHeight ( ) ) * borderScale.y ) 
		);
	}
	
	public float getBorderWidth ( ) 
	{
		return ( left.getSpriteWidth( ) * borderScale.x );
	}
	
	public float getBorderHeight ( ) 
	{
		return ( top.getSpriteHeight() * borderScale.y );
	}
	
	/// <summary>
	/// Scales the center to the requested size, then rounds the width and height the center reports
	/// and rescales to them, so the inner size is stored as whole numbers.
	/// </summary>
	public void setSize ( float newWidth, float newHeight ) 
	{
		centerPiece.scale.x = newWidth / ( centerPiece.getSpriteWidth() );
		centerPiece.scale.y = newHeight / ( centerPiece.getSpriteHeight() );
		newWidth    = Mathf.Round(centerPiece.getWidth());
		newHeight   = Mathf.Round(centerPiece.getHeight());
		
		centerPiece.scale.x = newWidth / ( centerPiece.getSpriteWidth() );
		centerPiece.scale.y = newHeight / ( centerPiece.getSpriteHeight() );
		
		top.scale.y = borderScale.y;
		bottom.scale.y = borderScale.y;
		
		left.scale.x = borderScale.x;
		right.scale.x = borderScale.x;
		
		// Top and bottom span the inner width plus 2, and left and right the inner height plus 2.
		// Pos starts them 1 unit before the center, so they overhang it by 1 at each end.
		float tempTopRightCornerWidth = newWidth + 2;
		top.scale.x =  tempTopRightCornerWidth / top.getSpriteWidth();
		bottom.scale.x = tempTopRightCornerWidth / bottom.getSpriteWidth();
		
		float tempRightCornerHeight = newHeight + 2;
		left.scale.y = tempRightCornerHeight / left.getSpriteHeight();
		right.scale.y = tempRightCornerHeight / right.getSpriteHeight();
		
		tlCorner.scale.set ( borderScale );
		blCorner.scale.set ( borderScale );
		brCorner.scale.set ( borderScale );
		trCorner.scale.set ( borderScale);
		
		// Re-lays out the pieces at the current position because their sizes just changed; the
		// width and height fields are updated only after this.
		Pos ( pos.x , pos.y );
		
		this.width  = newWidth;
		this.height = newHeight; 
	}
	
	/// <summary>
	/// Outer width, edges included, unlike Width(), which returns the inner size.
	/// </summary>
	public override float getWidth ( ) 
	{
		return left.getWidth() + centerPiece.getWidth() + right.getWidth();
	}
	
	public override float getHeight ( ) 
	{
		return top.getHeight() + centerPiece.getHeight() + bottom.getHeight();
	}
	
	public void Pos ( float x, float y ) 
	{
		Pos ( x, y, false );
	}
	
	/// <summary>
	/// pos is the center's top-left. With accountForBorder, the given point is treated as the outer
	/// top-left and shifted inward by the scaled corner size. Coordinates are rounded up first.
	/// Far-side corners are aligned to the outer edge of their edge pieces, so corners narrower
	/// than the edges still sit flush.
	/// </summary>
	public void Pos ( float x, float y, bool accountForBorder ) 
	{
		float spriteBorderOffsetX = 0;
		float spriteBorderOffsetY = 0;
		
		if (accountForBorder) 
		{
			spriteBorderOffsetX = ( int )( tlCorner.getSpriteWidth ( ) * borderScale.x );
			spriteBorderOffsetY = ( int )( tlCorner.getSpriteHeight ( ) * borderScale.y );
		}
		
		x = Mathf.Ceil ( x ) + spriteBorderOffsetX;
		y = Mathf.Ceil ( y ) + spriteBorderOffsetY;
		
		pos.set ( x, y );
		
		centerPiece.pos.set ( pos );
		
		left.pos.set ( pos.x - left.getWidth(), pos.y - 1 );
		right.pos.set ( pos.x + centerPiece.getWidth(), pos.y - 1 );
		
		top.pos.set ( pos.x - 1, pos.y - top.getHeight() );
		bottom.pos.set ( pos.x - 1, pos.y + centerPiece.getHeight() );
		
		tlCorner.pos.set ( pos.x - left.getWidth(), pos.y - top.getHeight() );
		blCorner.pos.set ( pos.x - left.getWidth(), pos.y + centerPiece.getHeight() + ( bottom.getHeight()-blCorner.getHeight() ) );
		trCorner.pos.set ( pos.x + centerPiece.getWidth() + ( right.getWidth()-trCorner.getWidth() ), pos.y - top.getHeight() );
		brCorner.pos.set ( pos.x + centerPiece.getWidth() + ( right.getWidth()-brCorner.getWidth() ), pos.y + centerPiece.getHeight() + ( bottom.getHeight()-brCorner.getHeight() ) );
	}
	
	/// <summary>
	/// Every draw gives each part this sprite's alpha and blend mode 0, overwriting any alpha set
	/// on a part directly.
	/// </summary>
	public override void Draw ( ) 
	{	
		for ( int i = 0; i < partList.Length; i++ ) 
		{
			if ( i != CENTER || drawCenter ) 
			{
				partList [ i ].color.a = color.a;
				partList [ i ].BlendMode ( 0 ) ;
				partList [ i ].Draw ( );
			}
		}
	}
	
	/// <summary>
	/// Temporarily applies newAlpha and blend mode 1, then restores each part's alpha but not its
	/// blend mode; the next Draw sets mode 0 again.
	/// </summary>
	public void DrawAdditive ( float newAlpha ) 
	{
		for ( int i = 0; i < partList.Length; i++ ) 
		{
			if ( i != CENTER || drawCenter ) 
			{
				float oldAlpha = partList [ i ].Alpha ( );
				
				partList [ i ].Alpha ( newAlpha );
				
				partList [ i ].BlendMode ( 1 ) ;
				partList [ i ].Draw ( );
				
				partList [ i ].Alpha ( oldAlpha );
			}
		}
	}
	
	/// <summary>
	/// While the center is hidden, it keeps its previous colour, and that colour shows again when
	/// drawCenter is turned back on.
	/// </summary>
	public override void SetColor ( float r, float g, float b ) 
	{
		base.SetColor ( r, g, b );
		for ( int i = 0; i < partList.Length; i++ ) 
		{
			if ( i != CENTER || drawCenter ) 
			{
				partList [ i ].color = new Color ( r, g, b, color.a );
			}
		}
		
	}
	
	public float GetAlpha () 
	{
		return color.a;
	}
	
	
	public override void SetColor ( float r, float g, float b, float a ) 
	{
		base.SetColor ( r, g, b, a );
		for ( int i = 0; i < partList.Length; i++ ) 
		{
			if ( i != CENTER || drawCenter ) 
			{
				partList [ i ].color = new Color ( r, g, b, a );
			}
		}
	}
	
	/// <summary>
	/// Out-of-range ids return the center: getPart(9) and getPart(-1) both give partList[0].
	/// </summary>
	public SpriteObjNew getPart ( int partId ) 
	{
		if ( partId > ( partList.Length-1 ) || partId < 0 ) 
		{
			partId = CENTER;
		}
		
		return partList [ partId ];
	}
	
	public SpriteObjNew getCenter ( ) 
	{
		return centerPiece;
	}

	public float getInternalWidth ( )
	{
		return centerPiece.getWidth ( );
	}
	
}
