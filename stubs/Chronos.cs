// Stand-in for Chronos (time control): a small working replacement of the global clock and the snapshot recorders.
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
	public class GlobalClock : MonoBehaviour
	{
		public float localTimeScale = 1;
	}

	public abstract class Recorder<TSnapshot> : MonoBehaviour
	{
		public float recordingInterval = 0.5f;

		GlobalClock clock;
		float time;
		readonly List<float> times = new List<float>();
		readonly List<TSnapshot> snapshots = new List<TSnapshot>();

		protected virtual void Awake()
		{
		}

		protected abstract TSnapshot CopySnapshot();
		protected abstract void ApplySnapshot(TSnapshot snapshot);
		protected abstract TSnapshot LerpSnapshots(TSnapshot from, TSnapshot to, float t);

		protected virtual void Update()
		{
			if (clock == null)
				clock = Object.FindObjectOfType<GlobalClock>();
			float scale = clock != null ? clock.localTimeScale : 1f;
			if (scale > 0f)
			{
				time += Time.deltaTime * scale;
				int last = times.Count - 1;
				while (last >= 0 && times[last] > time)
				{
					times.RemoveAt(last);
					snapshots.RemoveAt(last);
					last--;
				}
				if (last < 0 || time - times[last] >= recordingInterval)
				{
					times.Add(time);
					snapshots.Add(CopySnapshot());
				}
			}
			else if (scale < 0f && times.Count > 0)
			{
				time += Time.deltaTime * scale;
				if (time < times[0])
					time = times[0];
				int i = times.Count - 1;
				while (i > 0 && times[i] > time)
					i--;
				if (i == times.Count - 1)
				{
					ApplySnapshot(snapshots[i]);
				}
				else
				{
					float t = (time - times[i]) / (times[i + 1] - times[i]);
					ApplySnapshot(LerpSnapshots(snapshots[i], snapshots[i + 1], t));
				}
			}
		}
	}
}
