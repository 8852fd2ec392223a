/*
 * Holds a group of grid cells together with its group type and center bun, behind get/set
 * properties. GroupList starts as an empty list rather than null.
 */
using UnityEngine;
using System.Collections.Generic;
public class CellGroupItem {
		CellGroupType groupType ;
		SpriteBun centerBun;
		List<GridCell> groupList = new List<GridCell>();
		public CellGroupItem ()
		{
		}
		 
		public CellGroupType GroupType {
			get {
				return groupType;
			}
			set {
				groupType = value;
			}
		}
		
		 public SpriteBun CenterBun {
			get {
				return centerBun;
			}
			set {
				centerBun = value;
			}
		}
		
		public List<GridCell> GroupList {
			get {
				return groupList;
			}
			set {
				groupList = value;
			}
		}
		
		 
}
