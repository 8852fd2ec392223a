/*
 * Represents one board cell at (x, y) that holds a frame sprite, a bun sprite and its own TypeSet
 * rule, which starts as an Other bun, Locked, with count 0. Equality and hashing use object
 * identity, so two cells at the same coordinates are equal only when they are the same instance.
 */
using System;
using UnityEngine;

public class GridCell
{
		public int x=-1;
		public int y=-1;
	
		private SpriteBunFrame frame;
		private SpriteBun bun;
		private TypeSet type = new TypeSet(BunEffect.Bun, BunType.Other, BunAction.Locked, 0);//每一个grid允许放置的类型
	
		public GridCell(int nx, int ny)
		{
				x = nx;
				y = ny;
		}
	
		public override bool Equals(System.Object obj)
		{
			GridCell item = (GridCell)obj;
		
			if(ReferenceEquals(this, item)) return true;
		
			return false;
		}
	
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public SpriteBunFrame Frame
		{
			set
			{
					frame = value;
			}
			get
			{
					return frame;
			}
		}
	
		public SpriteBun Bun
		{
				set
				{
					bun = value;
				}
				get
				{
					return bun;
				}
		}
	
		public TypeSet Type //每一个grid允许放置的类型
		{
				set
				{
					type = value;
				}			
				get
				{
					return type;
				}
		}
}
