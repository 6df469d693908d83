/*
 * Fades the alpha of every UI Graphic on a GameObject and its descendants after an optional delay.
 * The parameter overload packs its values into a Hashtable for the Hashtable overload. That
 * overload gathers the Graphics and hands them to a coroutine, which waits and then calls
 * CrossFadeAlpha on each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class UITween : MonoBehaviour
{
	public static UITween Instance;
	void Awake()
	{
		Instance = this;
	}
	
	public static Hashtable Hash(params object[] args)
	{
		return iTween.Hash(args);
	}
	
	public void UICrossFade(GameObject target, float alpha=0, float duration=0, bool ignoreTimeScale = true, float delayTime = 0)
	{
		Hashtable hash = Hash("alpha",alpha,"time",duration,"ignoreTimeScale",ignoreTimeScale,"delay",delayTime);
		UICrossFade(target, hash);
	}
	
	
	public void UICrossFade(GameObject target, Hashtable args)
	{
		List<Graphic> allTargets = new List<Graphic>();
		
		// An explicit stack walks the whole hierarchy, the target included. Child order doesn't
		// matter, since every Graphic gets the same fade.
		Stack<GameObject> targets = new Stack<GameObject>();
		targets.Push(target);
		while (targets.Count!=0) 
		{
			GameObject current = targets.Pop();                
			var comps = current.GetComponents<Component>();
			foreach( Component c in comps )
			{
				Debug.Log((c.name) +" c is Graphic "+ (c is Graphic)+" c is Text "+ (c is Text));
				if (c is Graphic)
					allTargets.Add(c as Graphic);
			}
			foreach (Transform child in current.transform)
			{
				targets.Push(child.gameObject);
			}
		}
		StartCoroutine(WaitAndFade(allTargets, args));
		Debug.Log(Time.time);
	}

	private IEnumerator WaitAndFade(List<Graphic> currentGraphics, Hashtable args)
	{
		float delaySeconds = 0;
		float alpha = 0;
		float duration = 0;
		bool ignoreTimeScale = true;

		// Keys missing from args keep these defaults, so an empty table fades to alpha 0
		// instantly. Values are unboxed as float, so a boxed int or double throws
		// InvalidCastException.
		if (args.ContainsKey("delay"))
		{
			delaySeconds =(float) args["delay"];
		}
		if (args.ContainsKey("alpha"))
		{
			alpha =(float) args["alpha"];
		}

		if (args.ContainsKey("time"))
		{
			duration =(float) args["time"];
		}

		if (args.ContainsKey("ignoreTimeScale"))
		{
			ignoreTimeScale = (bool)args["ignoreTimeScale"];
		}


		// A real-time wait lets the delay pass even when Time.timeScale is 0.
		if (ignoreTimeScale)
			yield return new WaitForSecondsRealtime(delaySeconds);
		else
			yield return new WaitForSeconds(delaySeconds);
		foreach(Graphic ui in currentGraphics)
		{
			ui.CrossFadeAlpha(alpha, duration, ignoreTimeScale);
		}
	}
}
