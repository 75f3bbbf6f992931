// Stand-in for the coroutine Task helper: a MonoBehaviour that steps its IEnumerator once a frame
// until it ends.
using System.Collections;
using UnityEngine;

public class Task : MonoBehaviour
{
	private IEnumerator _coroutine;
	private bool _running;

	public Task(IEnumerator coroutine, bool autoStart)
	{
		_coroutine = coroutine;
		_running = autoStart;
	}

	private void Update()
	{
		if (_running && !_coroutine.MoveNext())
		{
			_running = false;
			MonoBehaviour.Destroy(this);
		}
	}
}
