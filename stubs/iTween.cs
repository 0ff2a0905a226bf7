// Stand-in for iTween (tweening): each tween sets its end value at once; "oncomplete" is sent to the
// object once the tween's time is up, unless Stop ends it first.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }

	// Sets the alpha of the object's and its children's sprite and text colours.
	public static void FadeTo(GameObject target, Hashtable args)
	{
		float alpha = Convert.ToSingle(args["alpha"]);
		foreach (Component c in Host.Tree(target).SelectMany(g => g.components))
		{
			var s = c as SpriteRenderer;
			var t = c as TextMesh;
			if (s != null) s.color = new Color(s.color.r, s.color.g, s.color.b, alpha);
			if (t != null) t.color = new Color(t.color.r, t.color.g, t.color.b, alpha);
		}
		Complete(target, args);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var p = (Vector3)args["position"];
		if (true.Equals(args["islocal"])) target.transform.localPosition = p;
		else target.transform.position = p;
		Complete(target, args);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		target.transform.localPosition = target.transform.localPosition + (Vector3)args["amount"];
		Complete(target, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { target.transform.localScale = scale; }

	// Sends "onupdate" with the end value to "onupdatetarget".
	public static void ValueTo(GameObject target, Hashtable args)
	{
		((GameObject)args["onupdatetarget"]).SendMessage((string)args["onupdate"], args["to"]);
		Complete(target, args);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.components.OfType<iTween>().ToList()) Destroy(t);
	}

	static void Complete(GameObject target, Hashtable args)
	{
		if (args["oncomplete"] == null || !target.activeInHierarchy) return;
		var tween = target.AddComponent<iTween>();
		tween.StartCoroutine(tween.SendLater((string)args["oncomplete"], Convert.ToSingle(args["time"])));
	}

	IEnumerator SendLater(string message, float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(this);
		gameObject.SendMessage(message);
	}
}
