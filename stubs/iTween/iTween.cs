// Stand-in for the iTween tweening plug-in (stubs/iTween): only the calls the game makes. A tween is a component on
// the object it moves, scales, turns or fades over game time (after an optional delay), eased; when it ends it puts
// the object at the end value, calls the oncomplete method on its target and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	#region Types
	public enum EaseType
	{
		linear,
		easeInOutQuad,
		easeOutQuad,
		easeOutSine,
		easeOutExpo
	}

	private enum eKind
	{
		Move,
		Scale,
		Rotate,
		Fade
	}
	#endregion

	#region Fields
	private eKind m_Kind;
	private Hashtable m_Args;
	private bool m_IsLocal;
	private Vector3[] m_Path;
	private Vector3 m_From;
	private Vector3 m_To;
	private float m_Duration;
	private float m_Delay;
	private float m_Elapsed;
	private EaseType m_EaseType = EaseType.easeOutExpo;
	private bool m_IsStarted;
	#endregion

	#region Public Methods
	/// <summary>
	/// The arguments as a table of key and value pairs.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Moves the object to "position" (local with "islocal"), or along the points of "path"; a transform given for a
	/// position, a scale or the points of a path stands for its own.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, eKind.Move);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, eKind.Scale);
	}

	/// <summary>
	/// Turns the object to the euler angles of "rotation".
	/// </summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, eKind.Rotate);
	}

	/// <summary>
	/// Fades the colours of the object's renderers (and its children's) to "alpha" (or "amount").
	/// </summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, args, eKind.Fade);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		FadeTo(target, Hash("alpha", alpha, "time", time));
	}

	/// <summary>
	/// Sets the renderers to "alpha" at once and fades them back to the alpha they had.
	/// </summary>
	public static void FadeFrom(GameObject target, Hashtable args)
	{
		float alpha = GetAlpha(target);
		SetAlpha(target, Convert.ToSingle(args.ContainsKey("alpha") ? args["alpha"] : args["amount"]));
		Hashtable back = new Hashtable(args);
		back["alpha"] = alpha;
		back.Remove("amount");
		FadeTo(target, back);
	}

	public static void FadeFrom(GameObject target, float alpha, float time)
	{
		FadeFrom(target, Hash("alpha", alpha, "time", time));
	}

	/// <summary>
	/// Stops every tween of the object where it is, without calling its oncomplete.
	/// </summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}
	#endregion

	#region MonoBehaviour Messages
	private void Update()
	{
		if (m_Delay > 0f)
		{
			m_Delay -= Time.deltaTime;
			return;
		}
		if (!m_IsStarted)
		{
			Begin();
		}
		m_Elapsed += Time.deltaTime;
		float ratio = m_Duration <= 0f ? 1f : Mathf.Clamp01(m_Elapsed / m_Duration);
		Apply(Ease(ratio));
		CallMethod("onupdate", "onupdatetarget", "onupdateparams");
		if (ratio >= 1f)
		{
			enabled = false;
			Destroy(this);
			CallMethod("oncomplete", "oncompletetarget", "oncompleteparams");
		}
	}
	#endregion

	#region Private Methods
	private static void Launch(GameObject target, Hashtable args, eKind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_Kind = kind;
		tween.m_Args = args;
		tween.m_IsLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.m_Delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		if (args.ContainsKey("easetype"))
		{
			object easeType = args["easetype"];
			tween.m_EaseType = easeType is EaseType ? (EaseType)easeType : (EaseType)Enum.Parse(typeof(EaseType), easeType.ToString());
		}
		if (tween.m_Delay <= 0f)
		{
			tween.Begin();
		}
	}

	/// <summary>
	/// Takes the start value from the object as it is now, and the duration from "time" or from "speed".
	/// </summary>
	private void Begin()
	{
		m_IsStarted = true;
		Transform target = transform;
		switch (m_Kind)
		{
			case eKind.Move:
				m_From = m_IsLocal ? target.localPosition : target.position;
				if (m_Args.ContainsKey("path"))
				{
					Vector3[] points = PathPoints(m_Args["path"]);
					m_Path = new Vector3[points.Length + 1];
					m_Path[0] = m_From;
					points.CopyTo(m_Path, 1);
					m_To = points[points.Length - 1];
				}
				else
				{
					Transform position = m_Args["position"] as Transform;
					m_To = position != null ? position.position : (Vector3)m_Args["position"];
				}
				break;
			case eKind.Scale:
				m_From = target.localScale;
				Transform scale = m_Args["scale"] as Transform;
				m_To = scale != null ? scale.localScale : (Vector3)m_Args["scale"];
				break;
			case eKind.Rotate:
				m_From = m_IsLocal ? target.localEulerAngles : target.eulerAngles;
				Vector3 rotation = (Vector3)m_Args["rotation"];
				m_To = new Vector3(NearestAngle(m_From.x, rotation.x), NearestAngle(m_From.y, rotation.y), NearestAngle(m_From.z, rotation.z));
				break;
			case eKind.Fade:
				m_From = new Vector3(GetAlpha(gameObject), 0f, 0f);
				m_To = new Vector3(Convert.ToSingle(m_Args.ContainsKey("alpha") ? m_Args["alpha"] : m_Args["amount"]), 0f, 0f);
				break;
		}
		if (m_Args.ContainsKey("speed"))
		{
			float speed = Convert.ToSingle(m_Args["speed"]);
			m_Duration = speed > 0f ? PathLength() / speed : 0f;
		}
		else
		{
			m_Duration = m_Args.ContainsKey("time") ? Convert.ToSingle(m_Args["time"]) : 1f;
		}
	}

	/// <summary>
	/// The angle equal to the target that is nearest the start, so a turn takes the short way.
	/// </summary>
	private static float NearestAngle(float from, float to)
	{
		float delta = Mathf.Repeat(to - from + 180f, 360f) - 180f;
		return from + delta;
	}

	/// <summary>
	/// The points of a path given as points or as transforms (their positions).
	/// </summary>
	private static Vector3[] PathPoints(object path)
	{
		Transform[] transforms = path as Transform[];
		if (transforms == null)
		{
			return (Vector3[])path;
		}
		return Array.ConvertAll(transforms, point => point.position);
	}

	private float PathLength()
	{
		if (m_Path == null)
		{
			return Vector3.Distance(m_From, m_To);
		}
		float length = 0f;
		for (int i = 1; i < m_Path.Length; i++)
		{
			length += Vector3.Distance(m_Path[i - 1], m_Path[i]);
		}
		return length;
	}

	private void Apply(float ratio)
	{
		Vector3 value = m_Path != null ? PointOnPath(ratio) : m_From + (m_To - m_From) * ratio;
		if (ratio >= 1f)
		{
			value = m_To;
		}
		switch (m_Kind)
		{
			case eKind.Move:
				if (m_IsLocal)
				{
					transform.localPosition = value;
				}
				else
				{
					transform.position = value;
				}
				break;
			case eKind.Scale:
				transform.localScale = value;
				break;
			case eKind.Rotate:
				if (m_IsLocal)
				{
					transform.localEulerAngles = value;
				}
				else
				{
					transform.eulerAngles = value;
				}
				break;
			case eKind.Fade:
				SetAlpha(gameObject, value.x);
				break;
		}
	}

	/// <summary>
	/// The point at the ratio of the path's length, the path going straight from point to point.
	/// </summary>
	private Vector3 PointOnPath(float ratio)
	{
		float remaining = PathLength() * ratio;
		for (int i = 1; i < m_Path.Length; i++)
		{
			float segment = Vector3.Distance(m_Path[i - 1], m_Path[i]);
			if (remaining <= segment && segment > 0f)
			{
				return Vector3.Lerp(m_Path[i - 1], m_Path[i], remaining / segment);
			}
			remaining -= segment;
		}
		return m_To;
	}

	private float Ease(float t)
	{
		switch (m_EaseType)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeOutQuad:
				return 1f - (1f - t) * (1f - t);
			case EaseType.easeOutSine:
				return Mathf.Sin(t * Mathf.PI / 2f);
			default:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}

	/// <summary>
	/// Calls the method named under the key on its target (the tweened object unless the target key names
	/// another), with the parameters under the parameters key if any.
	/// </summary>
	private void CallMethod(string methodKey, string targetKey, string parametersKey)
	{
		if (!m_Args.ContainsKey(methodKey))
		{
			return;
		}
		GameObject target = m_Args.ContainsKey(targetKey) ? (GameObject)m_Args[targetKey] : gameObject;
		if (target != null)
		{
			target.SendMessage((string)m_Args[methodKey], m_Args.ContainsKey(parametersKey) ? m_Args[parametersKey] : null);
		}
	}

	private static float GetAlpha(GameObject target)
	{
		Renderer renderer = target.GetComponentInChildren<Renderer>();
		return renderer != null ? renderer.material.color.a : 1f;
	}

	private static void SetAlpha(GameObject target, float alpha)
	{
		foreach (Renderer renderer in target.GetComponentsInChildren<Renderer>())
		{
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
		}
	}
	#endregion
}
