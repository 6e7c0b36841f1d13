/*
 * Converts a 0–1 progress fraction into degrees and writes it to the circle's start angle, end
 * angle, or both; startAngleInsteadOfEndAngle wins over bothAngles.
 */
using UnityEngine;

public class CircularProgress : MonoBehaviour
{
	public BuildCircleMesh circle;

	private float prog;
	public bool startAngleInsteadOfEndAngle;
	public bool bothAngles;

	
	public CircularProgress()
	{
	}

	public void UpdateProgress(float prog)
	{
		prog *= 360f;

		if(this.startAngleInsteadOfEndAngle)
		{
			this.circle.startAngle = prog;
		}
		else if(this.bothAngles)
		{
			float theta = prog;
			// Folds the angle so the arc is symmetric: 0.75 gives 270, theta becomes 90, so the
			// arc runs from 90 to 270.
			if(theta > 180f)
			{
				theta = 360f - prog;
			}
			this.circle.startAngle = theta;
			this.circle.endAngle = 360 - theta;
		}
		else
		{
			this.circle.endAngle = prog;
		}
	}
}
