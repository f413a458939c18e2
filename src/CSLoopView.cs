/*
 * Shows a loop block: a sequence view bound to CSLoopModel that also shows the model's parameter
 * icon on a child parameter view.
 */
using UnityEngine;
using System;

/**
 * Draws the initial and repeated loop, with contained sequence
 * */
public class CSLoopView : CSSequenceView
{
	protected CSParameterView mParameterView;

	//-------------------------------------------------------
	// Public Properties

	public override Type modelType { get { return typeof(CSLoopModel); } }
	
	public override CSExecutableModel model
	{
		set
		{
			base.model = value;
			// The icon only changes when Awake found a CSParameterView among the children.
			if (mParameterView != null) { mParameterView.iconName = mModel.parameterIconName; }
		}
	}

	//-------------------------------------------------------
	// Public Methods

	public override void Resize()
	{
		ResizeWithMargins(30, 60);
		base.Resize();
	}

	//-------------------------------------------------------
	// Protected Methods

	protected override void Awake()
	{
		base.Awake();

		mParameterView = GetComponentInChildren<CSParameterView>();
	}
}
