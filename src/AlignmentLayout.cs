/*
 * Places this object against chosen edges of the main camera's orthographic view once at startup,
 * then shifts it by position.
 */
using UnityEngine;

public class AlignmentLayout : MonoBehaviour {

	public bool alignmentToTop;

	public bool alignmentToBottom = true;

	public bool alignmentToLeft;


	public bool alignmentToRight;



	public Vector2 position = Vector2.zero;
	// Use this for initialization
	void Start () {

		float yPosition = -Camera.main.orthographicSize;
		// Half the view width is aspect times size, so size 5 and aspect 1.5 give -7.5, measured
		// from the world origin.
		float xPosition = -Camera.main.aspect * Camera.main.orthographicSize;


		Vector3 pos=Vector3.zero;

		// Bottom wins over top when both are set; with neither, y stays 0 and position.y is
		// ignored.
		if (alignmentToBottom)
		{
			pos.y = yPosition+position.y;
		}
		else if(alignmentToTop){
			pos.y = -yPosition+position.y;
		}

		
		if(alignmentToLeft){
			pos.x=xPosition+position.x;
		}
		else if(alignmentToRight){
			pos.x = -xPosition+position.x;
		}


		transform.position = pos;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
