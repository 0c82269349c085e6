/*
 * Routes touches to a target object by layer. SendFilterTouch uses reflection on typeInstance to
 * pass objInstance's public OnTouchElement whichever of the first two touches have a top zone
 * sharing this zone's layer, and records them in touch0/touch1 with their flags.
 * SendFilterNoTouches later clears that state and calls OnNoTouches if the type has such a member.
 * Exceptions during dispatch are printed to the debug console.
 */
using UnityEngine;
using System;
using System.Reflection;

[System.Serializable]
public class TouchZone
{
	public bool isActive;//доступен или не доступен наш элемент
	
	public int layer;//наш слой
	
	public Rect rect;//зона в пикселях 
	public UnityEngine.Object objInstance;
	public Type typeInstance;

	public Touch touch0;
	public Touch touch1;

	public bool isTouch0;
	public bool isTouch1;
	
	public bool isSomeTouches;
	
	public void SendFilterTouch(Touch[] touches, TouchZone touch0_TOPLayer, TouchZone touch1_TOPLayer)
	{
		object[] obj=null;
		try {
			// Set before filtering, so even a call that dispatches nothing makes the next
			// SendFilterNoTouches run.
			isSomeTouches = true;
			if(touches.Length>=2)
			{
				if(touch0_TOPLayer.layer==layer && touch1_TOPLayer.layer==layer)
				{
					isTouch0 = true;
					touch0 = touches[0];
					
					isTouch1 = true;
					touch1 = touches[1];
					
					obj = new object[] {new Touch[] {touch0,touch1} };
				}else
				if(touch0_TOPLayer.layer!=layer && touch1_TOPLayer.layer==layer)
				{
					isTouch0 = false;
					
					isTouch1 = true;
					touch1 = touches[1];
					
					obj = new object[] {new Touch[] {touch1} };
				}else
				if(touch0_TOPLayer.layer==layer && touch1_TOPLayer.layer!=layer)
				{
					
					isTouch0 = true;
					touch0 = touches[0];
					
					isTouch1 = false;
					
					obj = new object[] {new Touch[] {touch0} };
				}
				else
				{
					// Neither touch belongs to this layer; nothing is invoked.
					return;
				}
				
			}else
			if(touch0_TOPLayer.layer==layer)
			{
				// With fewer than two touches only the first touch and its top zone are checked.
				isTouch0 = true;
				touch0 = touches[0];
				
				obj = new object[] {new Touch[] {touch0} };
			}
			else{
				return;
			}

			if(obj!=null && obj.Length>0)//это та самая функция найденная через рефлексию, которая описана во всех контроллерах
			{
				typeInstance.InvokeMember("OnTouchElement",BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, objInstance, obj);
			}
		} 
		catch (Exception ex) 
		{
			GUI_DebugConsole.Print("touches: " + (obj != null ? obj.Length : 0).ToString());
			GUI_DebugConsole.Print(ex.ToString());
		}
	}
	
	public void SendFilterNoTouches()
	{
		if(isActive && isSomeTouches)
		{
			UnregisterAllTouch();
			
			//пояснения в функции SendFilterTouch
			MemberInfo[] members = typeInstance.GetMembers(); 
			
			foreach(MemberInfo member in members)
			{
				// OnNoTouches is optional: the member list is searched first so types without it
				// are skipped.
				if(member.Name=="OnNoTouches")
				{
					typeInstance.InvokeMember("OnNoTouches",BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, objInstance, null);
					break;
				}
			}
		}
	}
	
	private void UnregisterAllTouch()
	{
		isSomeTouches = false;
		isTouch0 = false;
		isTouch1 = false;
	}
}
