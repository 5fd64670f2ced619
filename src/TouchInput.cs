/*
 * Turns NGUI press and drag events on this object into two callbacks: touchAction gets presses and
 * releases with the last touch position, and dragAction gets drag deltas.
 */
using UnityEngine;
using System;

public class TouchInput : SingletonMonoBehaviour<TouchInput> 
{
	public enum TouchType
	{
		Clicked,
		Pressed,
		Released,
	}

	//was it pressed the first time around?
	private bool _pressedFirstTime = false;

	//callbacks
	public System.Action<Vector2> dragAction;
	public System.Action<TouchType,Vector2> touchAction;

	public void OnDrag( Vector2 delta )
	{
		//was this press the first time around/
		if ( _pressedFirstTime )
		{
			_pressedFirstTime = false;
			return;
		}

		//raise drag callback
		if ( dragAction != null )
		{
			dragAction( delta );
		}
	}

	public void OnPress( bool pressed )
	{
		// A press raises Clicked and then Pressed, in that order, at the same position.
		if ( pressed )
		{
			if ( touchAction != null )
			{
				Vector2 touchPos = UICamera.lastTouchPosition;
				touchAction( TouchType.Clicked, touchPos );
				touchAction( TouchType.Pressed, touchPos );
			}
		}
		else 
		{
			if ( touchAction != null )
			{
				Vector2 touchPos = UICamera.lastTouchPosition;
				touchAction( TouchType.Released, touchPos );
			}
		}

	}
}
