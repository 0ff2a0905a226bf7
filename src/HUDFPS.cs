using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5F;
     
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; 

	public TextMesh text;

	void  Start()
	{
		timeleft = updateInterval;  
	}

	void  Update()
	{
		timeleft -= Time.deltaTime;
		// Dividing timeScale by deltaTime gives one frame's rate; averaging over frames smooths
		// it, e.g. 30 frames summing 1800 gives 60.00 FPS.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
     
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			text.text = format;

			// Counters reset only after a report, so each interval is averaged on its own.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
