/*
 * Builds a clickable IMGUI button on top of GuiView. The base view draws the resting look, and
 * PressView draws while the button is held; PressView is a tenth larger on each side around the
 * same centre. Every repositioning call places the base view first and then sizes PressView from
 * the new ViewRect. OnDraw has to run from OnGUI on every pass, because clicks are found by
 * counting held calls.
 */
using UnityEngine;

public class GuiButton : GuiView
{
				private GuiView pressView;
				private Texture2D bacground;
			
				public delegate void OnClickListener(GuiButton v, string message);
		
				public event OnClickListener OnClick;
	
				public GuiButton(float width, float height):base(width,height)
				{
						PressView = new GuiView(width, height);
				}
	
				private bool isPress = false;
				private float downTime = 0;
				private float upTime = 0;

				public GuiView PressView
				{
					set
					{
							pressView = value;
					}
					get
					{
							return pressView;
					}
				}
	
				public override Texture2D Bacground
				{
						get
						{
								return base.Bacground;
						}
					
						set
						{
								base.Bacground = value;
							
								PressView.Bacground = value;
						}
				}
					
				public void SetBackground(Texture2D texture)
				{
						this.Bacground = texture;
						PressView.Bacground = texture;
				}
	
				public override void ReDraw(float l, float t)
				{
					
						base.ReDraw(l, t);
					
						ReDrawOnPress();
				}
	
				public override void ReDraw(Rect rect)
				{
						base.ReDraw(rect);
					
						ReDrawOnPress();
				}
	
				public override void ReDrawByCenter(Vector2 center)
				{
						base.ReDrawByCenter(center);
					
						ReDrawOnPress();
				}
	
				/// <summary>
				/// Grows the rect by a tenth of its size on each side and keeps the centre. For
				/// example, a rect at (100, 50) sized 40 by 20 gives margins of 4 and 2, and a
				/// press rect at (96, 48) sized 48 by 24.
				/// </summary>
				public void ReDrawOnPress()
				{
						Rect r = new Rect(ViewRect);
					
						float xMargin = r.width * 0.1f;
						float yMargin = r.height * 0.1f;
					
						r.width = r.width * 1.2f;
						r.height = r.height * 1.2f;
					
						r.x = r.x - xMargin;
						r.y = r.y - yMargin;
				
						PressView.ReDraw(r);
				}
	
				public override void OnDraw()
				{
						// Each held call raises downTime. The first call after release copies it
						// into upTime, and the next call finds the two equal, fires OnClick with
						// Tag and zeroes both. For example, three held calls give downTime 3, the
						// next call sets upTime to 3, and the call after that raises the click.
						if (GUI.RepeatButton(ViewRect, string.Empty, "trans_button"))
						{
								PressView.OnDraw();
							
								downTime++;
								Debug.Log("PressTime:" + downTime);
						}
						else
						{
								if (upTime > 0 && downTime == upTime)
								{
										if (OnClick!=null)
										{
												OnClick(this, this.Tag);
										}
									
										downTime = 0;
										upTime = 0;
								}
							
								if(downTime>upTime)
								{
										upTime = downTime;
								}
						
							
							
								base.OnDraw();
						}
				}
}
