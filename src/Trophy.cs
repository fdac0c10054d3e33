/*
 * A selectable 3D trophy in a UI-layer gallery. Each frame Update raycasts the mouse through
 * raycastCamera against the UI3 layer. A click on this trophy calls RayOnMouseDown, which sends
 * SelectTrophy to the parents and tweens the trophy larger and forward, while a click on another
 * UI3 collider disables this trophy's collider. The next click, in any later frame, sends
 * DeselectTrophy upward and tweens the trophy back to scale 8 at its starting local position.
 * isActive swaps the child meshes between two materials.
 */
using UnityEngine;

public class Trophy : MonoBehaviour {

	// The 21 trophies, 0..20 (TrophyData.RefreshTrophyGetState indexes the saved states by them).
	public const int Royal_puzzle_player_1 = 0, Royal_puzzle_player_2 = 1, Royal_puzzle_player_3 = 2,
		Royal_puzzle_player_4 = 3, Royal_puzzle_player_5 = 4, Royal_puzzle_player_6 = 5,
		Golden_puzzler_1 = 6, Golden_puzzler_2 = 7, Golden_puzzler_3 = 8, Golden_puzzler_4 = 9,
		Clumsy_Explorer = 10, I_dont_need_the_light = 11, Lets_play = 12, Designer = 13, Architect = 14,
		Grim_Reaper_1 = 15, Grim_Reaper_2 = 16, Grim_Reaper_3 = 17, Grim_Reaper_4 = 18,
		Happy_Ending = 19, Perfect_Ending = 20;

	private bool isSelected = false;

	private Vector3 originalPos;

	private bool _isActive = false;
	public Material mat_active;
	public Material mat_deactive;

	private bool wasHit = false;

	private RaycastHit pHit;

	public Camera raycastCamera;

	/// <summary>
	/// Time of the selecting click. Update compares it with Time.time so that the same click that
	/// selected the trophy does not also deselect it.
	/// </summary>
	private float tempTime;
	# region MonoBehavior Funcs
	void Start ()
	{
		// Captured once in Start; both ways back to rest return the trophy here.
		originalPos = transform.localPosition;
	}

	void Update ()
	{
		RaycastHit hit;

		if(Physics.Raycast(raycastCamera.ScreenPointToRay(Input.mousePosition),out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("UI3"))))
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(hit.collider.gameObject == this.gameObject)
				{
					RayOnMouseDown();
				}
				else
				{
					// This collider stays off until TrophyDisplay.EnableCollider turns all trophy
					// colliders back on.
					GetComponent<Collider>().enabled = false;
				}
			}
			wasHit = true;
		}
		else
		{
			wasHit = false;
		}

		pHit = hit;

		if(isSelected)
		{
			if(tempTime != Time.time )
			{
				if(Input.GetMouseButtonDown(0))
				{
					gameObject.SendMessageUpwards("DeselectTrophy",SendMessageOptions.DontRequireReceiver);
					RayOnMouseDownCancel();
				}
			}
		}
	
	}
	# endregion
	# region Event / Callback Funcs
	public void RayOnMouseDownCancel()
	{
		isSelected = false;
		iTween.ScaleTo(gameObject, iTween.Hash(new object[] { "scale", new Vector3(8f, 8f, 8f), "time", 0.5f, "islocal", true }));
		iTween.MoveTo(gameObject, iTween.Hash(new object[] { "position", originalPos, "time", 0.5f, "islocal", true }));
	}

	/// <summary>
	/// Instant form of RayOnMouseDownCancel: it stops running tweens and snaps back to rest without
	/// sending any message.
	/// </summary>
	public void ResetSelection()
	{
		iTween.Stop(gameObject);
		isSelected = false;
		transform.localScale = new Vector3(8f, 8f, 8f);
		transform.localPosition = originalPos;
	}

	private void RayOnMouseOver()
	{
		if(isSelected)
		{
			return;
		}
		// Hover grows the trophy to 10 only while it is not selected; exit returns it to the
		// resting 8.
		iTween.ScaleTo(gameObject, iTween.Hash(new object[] { "scale", new Vector3(10f, 10f, 10f), "time", 0.2f, "islocal", true }));
	}

	private void RayOnMouseExit()
	{
		if(isSelected)
		{
			return;
		}
		iTween.ScaleTo(gameObject, iTween.Hash(new object[] { "scale", new Vector3(8f, 8f, 8f), "time", 0.2f, "islocal", true }));
	}

	public void RayOnMouseDown()
	{
		if(isSelected)
		{
			return;
		}
		gameObject.SendMessageUpwards("SelectTrophy", this.gameObject, SendMessageOptions.DontRequireReceiver);
		iTween.ScaleTo(gameObject, iTween.Hash(new object[] { "scale", new Vector3(17f, 17f, 17f), "time", 0.5f, "islocal", true }));
		iTween.MoveTo(gameObject, iTween.Hash(new object[] { "position", new Vector3(0f, -50f, -100f), "time", 0.5f, "islocal", true }));
		isSelected = true;
		tempTime = Time.time;
	}
	
	# endregion
	# region Properties, Setter & Getter
	public bool isActive
	{
		get
		{
			return _isActive;
		}
		set
		{
			MeshRenderer[] children = GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < children.Length; i++)
			{
				MeshRenderer meshRenderer = children[i];
				// The Highlight child keeps its own material; UpdateImageRenderHighLight toggles
				// only that child's renderer.
				if (meshRenderer.gameObject.name != "Highlight")
				{
					if (value)
					{
						meshRenderer.material = mat_active;
					}
					else if (!value)
					{
						meshRenderer.material = mat_deactive;
					}
				}
			}
			_isActive = value;
		}
	}

	#endregion

	public void UpdateImageRenderHighLight(bool bIsRender)
	{
		Transform objHighLight = transform.Find("Highlight");
		if (objHighLight != null)
		{
			objHighLight.GetComponent<Renderer>().enabled = bIsRender;
		}
	}

}
