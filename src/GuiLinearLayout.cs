/*
 * Lays GuiViews out in a row from a starting point. Each added view is placed once at the current
 * cursor, and the cursor then moves past it. OnDraw draws the views in the order they were added.
 * orientation is private and only ever 0 here, so views always advance left to right.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiLinearLayout
{		
	  public List<GuiView> subViewList = new List<GuiView>();
	
		private float leftPos = 0;
		private float topPos = 0;
	
		private float cursorLeftPos = 0;
		private float cursorTopPos = 0;
	
		private int orientation = 0; //0=horizontal, 1=vertical

		public GuiLinearLayout(float left, float top)
		{
			this.leftPos = left;
			this.topPos = top;
		
			this.cursorLeftPos = left;
			this.cursorTopPos = top;
		}
	
		public void addView(GuiView v)
		{
				// Margin's xMin and yMin offset the view, and xMin is added again when the cursor
				// advances. For example, from a cursor at 10, a view 50 wide with xMin 5 is drawn
				// at 15 and moves the cursor to 65.
				v.ReDraw(cursorLeftPos + v.Margin.xMin, cursorTopPos + v.Margin.yMin);
			
				if(orientation == 0)
			  cursorLeftPos = cursorLeftPos + v.Width + v.Margin.xMin;  
				else
				cursorTopPos = cursorTopPos + v.Height + v.Margin.yMin;  
			
				subViewList.Add(v);
		}
	
	  public void OnDraw()
	  {
				for(int i=0; i<subViewList.Count; i++)
				{
						subViewList[i].OnDraw();
				}
		}
	
		//根据view的tag值获取指定的View
		public GuiView findViewByTag(String tag)
		{
				// Returns the first view whose Tag matches exactly. A view with a null Tag throws
				// inside the inner try and is skipped, and the search goes on. With no match, the
				// method returns null.
				try
				{
						for(int i=0; i<subViewList.Count;i++)
						{
							try
							{
							if(subViewList[i].Tag.Equals(tag) == true)
							{
									return subViewList[i];
							}
							}
							catch(Exception e)
							{
								e.ToString();
							}
						}
				}
				catch(Exception e)
				{
					e.ToString();
				}
			
				return null;
		}
}
