using UnityEngine;

public class AnimatedTextureExtendedUV : MonoBehaviour 
{
	public int rowNumber;
	public int colNumber;
	
	private Vector2 offset;
	
	public int colCount = 4;
	public int rowCount = 4;
	public int totalCells = 4;
	public int fps = 10;

	public AnimatedTextureExtendedUV() 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
	}
	
	void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{
		// Frame index wraps every totalCells frames, e.g. at fps 10 and time 1.25s index 12, which
		// is 0 for 4 cells.
		int index = (int)(Time.time * fps);
		index = index % totalCells;
		
		// Size for horizontal and vertical
		float sizeH = 1.0f / colCount;
		float sizeV = 1.0f / rowCount;
		Vector2 uvSize = new Vector2(sizeH, sizeV);

		// Split into horizontal and vertical index
		int horizIndex = index % colCount;
		// Cells run left to right, then top to bottom; offsets are shifted by colNumber and
		// rowNumber.
		int vertIndex = index / colCount;
		
		// Build offset
		float xOffset = (horizIndex + colNumber) * uvSize.x;
		// UV origin is bottom-left, so row 0 sits at 1 - cell height.
		float yOffset = 1.0f - uvSize.y - (vertIndex + rowNumber) * uvSize.y;
		Vector2 uvOffset = new Vector2(xOffset, yOffset);
		
		// Assign values to renderer
		renderer.material.SetTextureOffset("_MainTex", uvOffset);
		renderer.material.SetTextureScale("_MainTex", uvSize);
	}
}
