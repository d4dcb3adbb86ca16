/*
 * Checkbox element that shows either its texture or its text passed through StringModification. It
 * raises the element's change notification when the user flips it. Text caches the modified
 * string, which is why Init runs the setter again to refresh it.
 */
using UnityEngine;

using Obdalio.Util;
using System;

namespace Obdalio.GUI
{
	[Serializable]
	public class Toggle : Element 
	{
		[Modify][SerializeField]
		private string text;
		private string modText;
		public bool val;
		public string style = "toggle";
		
		public Toggle() {}
		public Toggle(Toggle e) : base(e)
		{
			// The copy goes through the Text setter, so modText is rebuilt with this instance's
			// StringModification.
			Text = text = e.text;
			val = e.val;
			style = e.style;
		}
		
		public string Text {
			get { return text; }
			set { text = value; modText = StringModification != null ? StringModification(value) : value; }
		}
		
		public override void Init()
		{
			base.Init();
			Text = text;
		}

		public override void OnDraw()
		{
			bool view;
			
			if(texture != null)
				view = UnityEngine.GUI.Toggle(ScreenUtil.Transform(ref dimension), val, (Texture)texture, style);
			else
				view = UnityEngine.GUI.Toggle(ScreenUtil.Transform(ref dimension), val, modText, style);
			
			// The notification fires only on a draw pass where the returned state differs from
			// val.
			if(view == val) return;
			
			val = view;
			NotifyListeners();
		}
		
		public override AView Clone()
		{
			return new Toggle(this);
		}
	}
}
