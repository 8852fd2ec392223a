/*
 * Holds the small records the board and game flow pass around: a cell rule pairing effect, colour,
 * action and count; a goal with its total and remaining amount; grid size with bun scale and
 * colour count; and level, score and play state. TargetValue, GameSizeItem and GameStatus are
 * structs, so assigning or passing one copies every field and edits to the copy never reach the
 * original. TypeSet is a class, so its instances are shared by reference.
 */
using System;
using UnityEngine;

public class TypeSet
{
		BunEffect effect;
	
		public BunType Set;
		public BunAction Action;
		public int Count;
	
		/// <summary>
		/// Leaves Effect, Set and Action at their enums' zero value and Count at 0.
		/// </summary>
		public TypeSet(){}
	
		public TypeSet(BunEffect e, BunType t, BunAction a, int c = 0)
		{
			Action = a;
			effect = e;
			Set = t;
			Count = c;
		}
	
		public BunEffect Effect
		{
			set
			{
				effect = value;
			}
			get
			{
				return effect;
			}
		}
}

public struct TargetValue
{
    public BunEffect Effect;
		
    public BunType Type;
	
    public int Total;
	
    public int Rest;
	
	public TargetValue(BunEffect e, BunType t, int c, int r)
	{
		Effect = e;
		Type = t;
		Total = c;
		Rest = r;
	}
}

public struct GameSizeItem
{
		public int columns;
		public int rows;
		public float gridWidth;
		public float bunScale;
		public int bunTypeCount;

		public GameSizeItem(int c, int r, float g, float s, int t)
		{
			columns = c;
			rows = r;
			gridWidth = g;
			bunScale = s;
			bunTypeCount = t;
		}
}

public struct GameStatus
{
		public int difficulty;
		public int stars;
	
		public int totalLevel;
		public int currentLevel;
		public ulong totalScore;
		
		public PlayStatus playStatus;

		public GameStatus(int d, int s, int tl, int cl, ulong ts, PlayStatus ps)
		{
			difficulty = d;
			stars = s;
		
			totalLevel = tl;
			currentLevel = cl;
			totalScore = ts;
		
			playStatus = ps;
		}
}
