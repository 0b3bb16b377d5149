// Stand-in for the UIToolkit plug-in: the containers (UIAbstractContainer, UIHorizontalLayout, UIScrollableHorizontalLayout, UIAbsoluteLayout), UISpacer and UIEdgeInsets.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct UIEdgeInsets
{
	public int top, left, bottom, right;

	public UIEdgeInsets (int all) { top = left = bottom = right = all; }
	public UIEdgeInsets (int top, int left, int bottom, int right) {
		this.top = top; this.left = left; this.bottom = bottom; this.right = right;
	}
}

/// <summary>Empty room in a layout.</summary>
public class UISpacer : UIObject
{
	readonly float w, h;
	public UISpacer (int width, int height) { w = width; h = height; }
	internal override Box LocalBox { get { return new Box(0f, 0f, w, h); } }
}

/// <summary>A UIObject holding children; its origin is its top-left corner. Hiding it, or changing its
/// alpha, does the same to each child.</summary>
public abstract class UIAbstractContainer : UIObject
{
	public enum UIContainerAlignMode { Left, Center, Right }
	public enum UIContainerVerticalAlignMode { Top, Middle, Bottom }

	internal readonly List<UIObject> children = new List<UIObject>();
	readonly float spacing;
	UIEdgeInsets insets;
	UIContainerAlignMode horizontalAlign = UIContainerAlignMode.Left;
	UIContainerVerticalAlignMode verticalAlign = UIContainerVerticalAlignMode.Top;
	float alphaValue = 1f;
	internal float contentWidth, contentHeight;

	internal UIAbstractContainer (float spacing) { this.spacing = spacing; }

	public UIEdgeInsets edgeInsets { get { return insets; } set { insets = value; layoutChildren(); } }
	public UIContainerAlignMode alignMode { get { return horizontalAlign; } set { horizontalAlign = value; layoutChildren(); } }
	public UIContainerVerticalAlignMode verticalAlignMode { get { return verticalAlign; } set { verticalAlign = value; layoutChildren(); } }

	public void addChild (UIObject child) {
		if (children.Contains(child)) return;
		child.parentUIObject = this;
		children.Add(child);
		layoutChildren();
	}

	/// <summary>Lays the children out again, after one of them has changed size or scale.</summary>
	public void transformChanged () { layoutChildren(); }

	internal override void UpdatesEnded () { layoutChildren(); }

	internal override Box LocalBox { get { return new Box(0f, 0f, contentWidth, contentHeight); } }

	public override bool hidden {
		get { return base.hidden; }
		set { base.hidden = value; foreach (UIObject c in children) c.hidden = value; }
	}
	internal override float alpha {
		get { return alphaValue; }
		set { alphaValue = value; foreach (UIObject c in children) c.alpha = value; }
	}

	internal void layoutChildren () {
		if (updatesSuspended) return;
		Layout();
		SizeChanged();
	}

	/// <summary>Places the children; the base container leaves them where they are.</summary>
	internal virtual void Layout () {
		float w = 0f, h = 0f;
		foreach (UIObject c in children) {
			Rect r = c.TouchFrame;
			Rect me = TouchFrame;
			w = Math.Max(w, r.xMax - me.x);
			h = Math.Max(h, r.yMax - me.y);
		}
		contentWidth = w;
		contentHeight = h;
	}

	/// <summary>Sets the content size of a row of the children; returns the row's height.</summary>
	internal float MeasureRow () {
		float rowWidth = 0f, rowHeight = 0f;
		foreach (UIObject c in children) { rowWidth += c.width; rowHeight = Math.Max(rowHeight, c.height); }
		if (children.Count > 1) rowWidth += spacing * (children.Count - 1);
		contentWidth = insets.left + rowWidth + insets.right;
		contentHeight = insets.top + rowHeight + insets.bottom;
		return rowHeight;
	}

	/// <summary>Puts the children in a row from the left inset, spacing apart, each aligned in the row's
	/// height by verticalAlignMode. A container of fixed size (viewWidth > 0) aligns a narrower row by
	/// alignMode and moves a wider one by scroll.</summary>
	internal void LayoutRow (float viewWidth, float viewHeight, float scroll) {
		float rowHeight = MeasureRow();
		float innerHeight = viewHeight > 0f ? viewHeight - insets.top - insets.bottom : rowHeight;
		float x = insets.left + scroll;
		if (viewWidth > 0f && contentWidth < viewWidth) {
			if (horizontalAlign == UIContainerAlignMode.Center) x += (viewWidth - contentWidth) / 2f;
			else if (horizontalAlign == UIContainerAlignMode.Right) x += viewWidth - contentWidth;
		}
		foreach (UIObject c in children) {
			float free = innerHeight - c.height;
			float down = verticalAlign == UIContainerVerticalAlignMode.Middle ? free / 2f
				: verticalAlign == UIContainerVerticalAlignMode.Bottom ? free : 0f;
			c.anchor = null;
			c.PlaceTopLeft(x, -(insets.top + down));
			x += c.width + spacing;
		}
	}
}

/// <summary>Children in a row, left to right; its size is the row's.</summary>
public class UIHorizontalLayout : UIAbstractContainer
{
	public UIHorizontalLayout (int spacing) : base(spacing) {}
	internal override void Layout () { LayoutRow(0f, 0f, 0f); }
}

/// <summary>Children where they are put.</summary>
public class UIAbsoluteLayout : UIAbstractContainer
{
	public UIAbsoluteLayout () : base(0f) {}
}

/// <summary>A row of children seen through a view of fixed size: a touch dragged across the view scrolls
/// the row, and only what lies inside the view is drawn or touched.</summary>
public class UIScrollableHorizontalLayout : UIAbstractContainer
{
	float viewWidth, viewHeight;
	float scrollOffset;

	public UIScrollableHorizontalLayout (int spacing) : base(spacing) { UIToolkit.Register(this); }

	/// <summary>Whether a touch that slides onto a button after it began elsewhere presses it; the
	/// stand-in's buttons only ever take a touch where it begins, which is the false case.</summary>
	public bool allowTouchBeganWhenMovedOver;

	public void setSize (float width, float height) {
		viewWidth = width;
		viewHeight = height;
		layoutChildren();
	}

	internal override Box LocalBox { get { return new Box(0f, 0f, viewWidth, viewHeight); } }

	internal override void Layout () {
		MeasureRow();
		scrollOffset = Clamp(scrollOffset);
		LayoutRow(viewWidth, viewHeight, scrollOffset);
	}

	float Clamp (float offset) {
		float min = Math.Min(0f, viewWidth - contentWidth);
		return Math.Max(min, Math.Min(0f, offset));
	}

	/// <summary>Scrolls so that the row starts at xPos (0 or less) from its resting place.</summary>
	public void scrollTo (int xPos, bool animated) {
		if (!animated) { SetScroll(xPos); return; }
		float from = scrollOffset;
		UIAnimation.Run(this, "scroll", 0.3f, Easing.Sinusoidal.easeOut, t => SetScroll(from + (xPos - from) * t));
	}

	internal void ScrollBy (float dx) { SetScroll(scrollOffset + dx); }

	void SetScroll (float offset) {
		scrollOffset = offset;
		Layout();
	}

	/// <summary>Every toolkit that drew its children is gone (its scene was unloaded).</summary>
	internal bool Orphaned {
		get {
			bool any = false;
			foreach (UIObject c in children) {
				UIToolkit m = c.Manager;
				if (ReferenceEquals(m, null)) continue;
				if (m != null) return false;
				any = true;
			}
			return any;
		}
	}

	internal bool TakesTouches {
		get {
			if (hidden) return false;
			foreach (UIObject c in children) {
				UIToolkit m = c.Manager;
				if (m != null && m.Showing) return true;
			}
			return false;
		}
	}
}
