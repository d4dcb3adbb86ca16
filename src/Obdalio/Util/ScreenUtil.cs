using System.Collections.Generic;
using UnityEngine;

namespace Obdalio.Util
{
	public class ScreenUtil 
	{
		[System.Flags]
		public enum TransformOptions {
			none		= 0,
			useAsRatio 	= 1,
			noStack		= 2
		}

		/// <summary>
		/// Default: rects are fractions of the screen, nested by the ratio stack.
		/// </summary>
		public static TransformOptions transformOptions = TransformOptions.useAsRatio;

		public static Rect ratioBase = new Rect(0,0,1,1);
		public static Stack<Rect> ratioStack = new Stack<Rect>();
		public static Rect transformRatio  = new Rect(0,0,1,1);
		
		/// <summary>
		/// Forces a 4:3 drawing width from the screen height; 0 uses the real width. Example:
		/// height 768 gives width 1024.
		/// </summary>
		public static float force_aspect_ratio = 1.3333334f;
		
		/// <summary>
		/// Adds a new relative rectangle to stack and mulitplies it to current transformation ratio.
		/// </summary>
		/// <param name="r">
		/// A <see cref="Rect"/>
		/// </param>
		public static void PushRatio (ref Rect r) {
			ratioStack.Push(r);
			// Push and PopRatio must be paired in the same order, or the ratio drifts.
			transformRatio = mulRatio(ref transformRatio, ref r);
		}
		/// <summary>
		/// Removes the last relative rectangle from stack and divides transformation ratio by it.
		/// </summary>
		public static void PopRatio () {
			Rect r = ratioStack.Pop();
			transformRatio = divRatio(ref transformRatio, ref r);
		}
		
		private static Rect mulRatio (ref Rect a, ref Rect b) {
			// Composes a child rect into its parent. Example: parent width 0.5 and child x 0.2
			// give x 0.1. The parent offset is not added.
			return new Rect(b.x*a.width,b.y*a.height,a.width*b.width,a.height*b.height);
		}
		
		private static Rect divRatio (ref Rect a, ref Rect b) {
			// This does not invert mulRatio exactly, so a pop does not restore the exact prior
			// ratio.
			return new Rect(b.x/a.width,b.y/a.height,a.width/b.width,a.height/b.height);
		}
		
		private static Vector2 mulRatio (ref Rect a, ref Vector2 b) {
			return new Vector2(b.x*a.width,b.y*a.height);
		}
		
		private static Vector2 divRatio (ref Rect a, ref Vector2 b) {
			return new Vector2(b.x/a.width,b.y/a.height);
		}
		
		/// <summary>
		/// Transforms specified rect according to the specified transformation optinos.
		/// </summary>
		/// <param name="rect"> A <see cref="Rect"/></param>
		/// <returns>Transformed rectangle</returns>
		public static Rect Transform (ref Rect rect) { 
			if((transformOptions & TransformOptions.useAsRatio)!=0) {	
				// noStack ignores nesting and maps the rect straight against the full screen.
				if((transformOptions & TransformOptions.noStack)==0 && ratioStack.Count>0) {
					Rect o = mulRatio(ref transformRatio, ref rect);
					return ratioToPixel(ref o);
				} else {
					return ratioToPixel(ref rect);	
				}
			} else {
				return rect;
			}
		}
		
		/// <summary>
		/// Transforms specified vector according to the specified transformation optinos.
		/// </summary>
		/// <param name="vec"> A <see cref="Rect"/></param>
		/// <returns>Transformed vector</returns>
		public static Vector2 Transform (ref Vector2 vec) { 
			// Compared by equality, so with noStack set vectors pass through untransformed, unlike
			// rects.
			if(transformOptions == TransformOptions.useAsRatio) {	
				if(ratioStack.Count>0) {
					Vector2 o = mulRatio(ref transformRatio, ref vec);
					return ratioToPixel(ref o);
				} else {
					return ratioToPixel(ref vec);	
				}
			} else {
				return vec;
			}
		}
		
		private static int screen_width { get { return force_aspect_ratio == 0.0f?
					Screen.width: 
					(int)(Screen.height * force_aspect_ratio) ; }
		}
		private static int screen_height { get {return Screen.height;} }
		
		public enum Axis {
			x, y
		}
		
		/// <summary>
		/// Uses the real screen width, not the forced aspect width.
		/// </summary>
		public static Vector2 center { get {return new Vector2(Screen.width*0.5f, Screen.height*0.5f);}}
		
		public static float ratioToPixel (Axis a, float ratio) {
			switch(a) {
			case Axis.x:
				// ratioBase sets the unit: with width 1, ratio 0.5 on a 1024 width gives 512
				// pixels.
				return ratio * screen_width / ratioBase.width;
			case Axis.y:
				return ratio * screen_height / ratioBase.height;
			default:
				return 0;
			}
		}
		
		public static Rect ratioToPixel (float x, float y, float w, float h) {
			return new Rect(x*screen_width/ratioBase.width,y*screen_height/ratioBase.height,w*screen_width/ratioBase.width,h*screen_height/ratioBase.height);
		}
		
		public static Rect ratioToPixel (ref Rect r) {
			return new Rect(r.x*screen_width/ratioBase.width,r.y*screen_height/ratioBase.height,r.width*screen_width/ratioBase.width,r.height*screen_height/ratioBase.height);
		}
		
		public static Vector2 ratioToPixel (ref Vector2 v) {
			return new Vector2(v.x*screen_width/ratioBase.width,v.y*screen_height/ratioBase.height);
		}
	}
}
