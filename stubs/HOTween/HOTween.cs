// Stand-in for the HOTween tween library: linear tweens of public fields and properties (float,
// Vector3, Color), run on scaled time by a hidden object that survives level loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum LoopType { Restart, Yoyo }

	public static class HOTween
	{
		internal static readonly List<Tweener> running = new List<Tweener>();
		static GameObject driver;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (driver == null || driver.destroyed)
			{
				driver = new GameObject("HOTween");
				driver.AddComponent<Driver>();
				UnityEngine.Object.DontDestroyOnLoad(driver);
			}
			Tweener tween = new Tweener(target, duration, parms);
			running.Add(tween);
			return tween;
		}

		public static Tweener To(object target, float duration, string property, object value)
		{
			return To(target, duration, new TweenParms().Prop(property, value));
		}

		class Driver : MonoBehaviour
		{
			void Update()
			{
				foreach (Tweener tween in running.ToList())
					if (tween.target is Component component && component.gameObject.destroyed)
						running.Remove(tween);
					else
						tween.Step(Time.deltaTime);
			}
		}
	}

	public class TweenParms
	{
		internal readonly List<(string name, object value)> props = new List<(string, object)>();
		internal int loops = 1;
		internal bool yoyo;
		internal float delay;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string name, object endValue) { props.Add((name, endValue)); return this; }
		public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; yoyo = loopType == LoopType.Yoyo; return this; }
		public TweenParms Delay(float delay) { this.delay = delay; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
	}

	public class Tweener
	{
		// When false, a finished tween is kept so that Restart can play it again.
		public bool autoKillOnComplete = true;
		internal readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		float elapsed;
		MemberInfo[] members;
		object[] starts;
		bool killed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		// Plays again from the start values.
		public void Restart()
		{
			if (killed)
				return;
			elapsed = 0f;
			if (!HOTween.running.Contains(this))
				HOTween.running.Add(this);
			Step(0f);
		}

		public void Kill()
		{
			killed = true;
			HOTween.running.Remove(this);
		}

		internal void Step(float deltaTime)
		{
			elapsed += deltaTime;
			float time = elapsed - parms.delay;
			if (time < 0f)
				return;
			if (starts == null)
			{
				members = parms.props.Select(prop => target.GetType().GetMember(prop.name)[0]).ToArray();
				starts = members.Select(member => member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target)).ToArray();
			}
			float total = duration * parms.loops;
			int loop = Math.Min((int)(Math.Min(time, total) / duration), parms.loops - 1);
			float part = Math.Min(1f, (Math.Min(time, total) - loop * duration) / duration);
			if (parms.yoyo && loop % 2 == 1)
				part = 1f - part;
			for (int i = 0; i < starts.Length; i++)
			{
				object end = parms.props[i].value;
				object value = end is ABSTweenPlugin plugin ? plugin.Evaluate(starts[i], part) : Lerp(starts[i], end, part);
				if (members[i] is FieldInfo field)
					field.SetValue(target, value);
				else
					((PropertyInfo)members[i]).SetValue(target, value);
			}
			if (time < total)
				return;
			HOTween.running.Remove(this);
			killed = autoKillOnComplete;
			parms.onComplete?.Invoke();
		}

		static object Lerp(object start, object end, float part)
		{
			if (start is float from)
				return from + ((float)end - from) * part;
			if (start is Vector3 vector)
				return Vector3.Lerp(vector, (Vector3)end, part);
			return Color.Lerp((Color)start, (Color)end, part);
		}
	}
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Plugins.Core
{
	public abstract class ABSTweenPlugin
	{
		internal abstract object Evaluate(object start, float part);
	}
}

namespace Holoville.HOTween.Plugins
{
	// Moves only the z of a Vector3.
	public class PlugVector3Z : Holoville.HOTween.Plugins.Core.ABSTweenPlugin
	{
		readonly float z;

		public PlugVector3Z(float z) { this.z = z; }

		internal override object Evaluate(object start, float part)
		{
			Vector3 value = (Vector3)start;
			value.z += (z - value.z) * part;
			return value;
		}
	}
}
