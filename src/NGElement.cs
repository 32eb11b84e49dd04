/*
 * Base node of a tree of GUI elements. Each element holds an anchor, a rect relative to its
 * parent, an optional texture and a list of children. GetPosition resolves the absolute rect
 * recursively: a root is anchored inside the screen size divided by the ratio, and each child
 * inside its parent's resolved rect. Draw renders the element through DrawMe, which subclasses
 * override, and then its children.
 */
using UnityEngine;
using System.Collections.Generic;
using NG;

public class NGElement {
	public NGGUI.LAYOUT layout;
	public Rect rect;
	protected Texture texture;
	public List<NGElement> childs;
	protected NGElement parent;
	public string tag;

	protected bool show = true;

	/// <summary>
	/// Only the other constructor creates the childs list.
	/// </summary>
	public NGElement () {}
	
	public NGElement (NGGUI.LAYOUT layout, Rect rect, string textureName = null, bool debug = false) {
		this.layout = layout;
		this.rect = rect;
		childs = new List<NGElement>();
		if (textureName != null) {
			this.texture = (Texture2D)Resources.Load (textureName, typeof (Texture2D));
			// A zero width means "use the texture's size", so a 128x64 texture gives a 128x64
			// rect. A nonzero width keeps the given height as well.
			if (this.rect.width == 0.0f) {
				this.rect.width = texture.width;
				this.rect.height = texture.height;
				if (debug) {
					Debug.Log ("this.rect.width = " + this.rect.width);
				}
			}
		}
	}

	public virtual void Show (bool show) {
		this.show = show;
	}

	/// <summary>
	/// The child is returned so calls can be chained. Nothing checks for duplicates or detaches the
	/// child from a previous parent.
	/// </summary>
	public NGElement Add (NGElement element) {
		childs.Add (element);
		element.parent = this;

		return element;
	}


	public void Draw (bool showLog = false) {
		DrawMe (showLog);

		DrawChils ();
	}

	public void ChangePosition (NGGUI.LAYOUT layout, Rect rect) {
		this.layout = layout;
		this.rect = rect;
	}

	public void ChangeTexture (Texture texture) {
		this.texture = texture;
	}

	public void ChangeImage (string imagename) {
		texture = (Texture2D)Resources.Load (imagename, typeof (Texture2D));
	}

	/// <summary>
	/// Resolves any rect r with this element's anchor and parent. NGButton uses it to place its hit
	/// area.
	/// </summary>
	public Rect GetPosition (Rect r) {
		if (parent == null) {
			return NGGUI.Layout (NGGUI.LAYOUT.LayoutLT, new Rect (0, 0, Screen.width / NGG.GetRatio(), Screen.height / NGG.GetRatio()), 
			                              layout, 
			                              r);
		}

		// The parent chain is walked again on every call, so each draw repeats the work once per
		// level of depth.
		return NGGUI.Layout (NGGUI.LAYOUT.LayoutLT, parent.GetPosition(), layout, r);
	}

	public Rect GetPosition () {
		if (parent == null) {
			return NGGUI.Layout (NGGUI.LAYOUT.LayoutLT, new Rect (0, 0, Screen.width / NGG.GetRatio(), Screen.height / NGG.GetRatio()), 
						                  layout, 
						                  rect);
		}

		return NGGUI.Layout (NGGUI.LAYOUT.LayoutLT, parent.GetPosition(), layout, rect);
	}
	
	public virtual void DrawChils () {
		if (childs.Count <= 0)
			return;

		// Children are drawn from last to first. With IMGUI, later draws appear on top, so
		// children added earlier end up above later ones. The children are drawn without showLog.
		for (int i=childs.Count-1;0 <= i;i--) {
			NGElement child = childs[i];

			child.Draw ();
		}
	}
	
	public virtual void DrawMe (bool showLog = false) {
		if (!show)
			return;

		if (texture == null)
			return;

		NGG.DrawTextureRatio (NGGUI.LAYOUT.LayoutLT, GetPosition (), texture);
	}
}
