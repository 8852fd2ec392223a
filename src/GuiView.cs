/*
 * Holds a rectangle-based IMGUI view with a size, edge fields, a margin read by layouts, an
 * optional tag and a background texture. ReDraw and ReDrawByCenter set ViewRect, which is the only
 * rectangle OnDraw uses. A new view therefore draws at (0, 0) at its constructed size until one of
 * them runs. Because these methods are virtual, subclasses such as GuiButton can move extra parts
 * along with the view.
 */
using System;
using UnityEngine;

public class GuiView
{
		private String tag;
		private float width;
		private float height;
		private float left;
		private float top;
		private float right;
		private float bottom;
		private Rect viewRect = new Rect();
		private Rect margin = new Rect(0,0,0,0);
		private Texture2D bacground;
	
		public GuiView(float width, float height)
		{
				this.width = width;
				this.height = height;
			
				left = 0;
				top = 0;
				right = width;
				bottom = height;
			
				viewRect = new Rect(0,0,width,height);
		}

		public String Tag
		{
			set
			{
				tag = value;
			}
			get
			{
				return tag;
			}
		}

		public float Width
		{
			set
			{
				width = value;
			}
			get
			{
				return width;
			}
		}

		public float Height
		{
			set
			{
				height = value;
			}
			get
			{
				return height;
			}
		}

		public float Left
		{
			set
			{
				left = value;
			}
			get
			{
				return left;
			}
		}

		public float Top
		{
			set
			{
				top = value;
			}
			get
			{
				return top;
			}
		}

		public float Right
		{
			set
			{
				right = value;
			}
			get
			{
				return right;
			}
		}

		public float Bottom
		{
			set
			{
				bottom = value;
			}
			get
			{
				return bottom;
			}
		}

		public Rect ViewRect
		{
			set
			{
				viewRect = value;
			}
			get
			{
				return viewRect;
			}
		}

		public Rect Margin
		{
			set
			{
				margin = value;
			}
			get
			{
				return margin;
			}
		}

		public virtual Texture2D Bacground
		{
			set
			{
				bacground = value;
			}
			get
			{
				return bacground;
			}
		}

		public virtual void ReDraw(float l, float t)
		{
				// Uses the stored width and height, so a change to Width or Height shows only
				// after the next ReDraw or ReDrawByCenter.
				viewRect = new Rect(l, t, width, height);

				left = l;
				top = t;
				right = l + width;
				bottom = t + height;
		}

		public virtual void ReDraw(Rect rect)
		{
				viewRect = rect;

				left = rect.xMin;
				top = rect.yMin;
				right = rect.xMax;
				bottom = rect.yMax;
		}

		public virtual void ReDrawByCenter(Vector2 center)
		{
			// Centres the view on the point. For example, a view 80 by 40 centred at (200, 100)
			// gets left 160, top 60 and ViewRect (160, 60, 80, 40).
			left = center.x - this.Width / 2;
			top = center.y - this.Height / 2;
			right = left + this.Width;
			bottom = top + this.Height;

			viewRect = new Rect(left, top, this.Width, this.Height);
		}

		public virtual void OnDraw()
		{
				// Unity GUI drawing works only during OnGUI, so OnDraw must be called from there;
				// the texture is stretched to fill ViewRect.
				GUI.DrawTexture(ViewRect, Bacground);
		}

		public virtual void MoveTo(Vector2 centerPos)
		{
				// Goes through the virtual ReDrawByCenter, so moving a GuiButton also resizes its
				// press view.
				ReDrawByCenter(centerPos);
		}

}
