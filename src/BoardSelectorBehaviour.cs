/*
 * Builds a horizontal carousel of skateboard models, one per unlocked board, and slides it so the
 * selected board sits enlarged at the parent's origin. Awake collects the unlocked board numbers,
 * spawns one prefab per number and sets its skin, then wraps every child in a SelectablePart that
 * holds its combined bounds. Start lays the boards out at once. MoveBy changes the selection and
 * animates to the same layout, and ConvertActiveIndexToBoard maps the carousel position back to a
 * board number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BoardSelectorBehaviour : MonoBehaviour {
	/// <summary>
	/// Filled in child order during Awake; a board's position in this list is the carousel index
	/// that activeIndex refers to.
	/// </summary>
	private IList<SelectablePart> boards = new List<SelectablePart>();
	private int activeIndex;
	public float boardGap = 0.1f;
	public float activeScale = 2f;
	public float moveTime = 1;
	
	public class SelectablePart {
		public GameObject go;
		public Bounds bounds;
		
		public SelectablePart(GameObject gameObject) {
			this.go = gameObject;
			// The box starts from the first child MeshRenderer, and Encapsulate grows it to cover
			// all of them; visiting that first renderer again leaves the box unchanged.
			this.bounds = go.GetComponentInChildren<MeshRenderer>().bounds;
			var renderers = go.GetComponentsInChildren<MeshRenderer>();
			foreach(Renderer r in renderers) {
				bounds.Encapsulate(r.bounds);
			}
		}
	}
	
	
	/// <summary>
	/// Lays the boards out left to right along local x, each one boardGap past the previous board's
	/// scaled width, then moves the parent so the active board lands at its origin. With snap the
	/// transforms are set directly; otherwise iTween moves them over moveTime.
	/// </summary>
	private void Reposition(bool snap) {
		int i = 0;
		Vector3 pos = Vector3.zero;
		Vector3 scale = Vector3.one;
		Vector3 parentLocalPos = pos;
		
		foreach(SelectablePart sp in boards) {
			// Destroyed boards are skipped without advancing i, so activeIndex counts only the
			// boards still alive.
			if(sp.go == null) { continue; }
			
			if(i == activeIndex) {
				// Example with widths 1, gap 0.1, activeScale 2 and activeIndex 1: board 0 sits at
				// 0 and x becomes 1.1; board 1 is pushed to 2.1 and scaled 2, and the parent gets
				// x -2.1; x then becomes 4.2 for board 2.
				pos.x += sp.bounds.size.x * activeScale / 2f;
				scale = new Vector3(activeScale, activeScale, activeScale);
				parentLocalPos.x = -pos.x;
			} else {
				scale = Vector3.one;
			}
					
			if(snap) {
				sp.go.transform.localPosition = pos;	
				sp.go.transform.localScale = scale;
			} else {
				iTween.MoveTo(sp.go, iTween.Hash("islocal", true, "time", moveTime, "position", pos));		
				iTween.ScaleTo(sp.go, iTween.Hash("islocal", true, "time", moveTime, "scale", scale));	
			}
			
			// Advances by the scaled width, so the enlarged board takes up its full doubled size
			// in the row.
			pos.x += sp.bounds.size.x * scale.x + boardGap;
			
			i++;
		}
		
		// Moving the parent by minus the active board's x centres the selection, while the boards
		// keep their own fixed local layout.
		if(snap) {
			transform.localPosition = parentLocalPos;
		} else {
        	iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "time", moveTime, "position", parentLocalPos)); 
		}
	}
	
	
	public void MoveBy(int x) {
		// Clamped so stepping past either end stays on the first or last board; a positive x
		// selects boards further right.
		activeIndex = Mathf.Clamp(this.activeIndex + x, 0, boards.Count - 1);
		Reposition(false);
	}
	
	/// <summary>
	/// Returns the board number shown at activeIndex, or 0 when nothing is unlocked or the index is
	/// past the end of the list.
	/// </summary>
	public int ConvertActiveIndexToBoard()
	{
		if(unlockedBoardsIndices.Count > 0 && activeIndex < unlockedBoardsIndices.Count)
			return (int)unlockedBoardsIndices[activeIndex];
		return 0;
	}

	/// <summary>
	/// Board numbers that GlobalSettings reports as unlocked, in ascending order; carousel position
	/// i shows board unlockedBoardsIndices[i].
	/// </summary>
	ArrayList unlockedBoardsIndices = new ArrayList();
	public void Awake() {
		unlockedBoardsIndices.Clear();

		// Only board numbers 0 through 13 are checked.
		for(int i=0; i<14; i++)
		{
			if(Singleton<GlobalSettings>.Instance.IsBoardUnlocked(i))
				unlockedBoardsIndices.Add(i);
		}

		activeIndex = 0;

		Debug.Log(transform.childCount);
		for(int i=0; i<unlockedBoardsIndices.Count; i++)
		{ 
			var go = Instantiate(Resources.Load("Prefabs/GarageSkateboardPrefab")) as GameObject;
			go.transform.parent = transform;

			// The board stored in GlobalSettings becomes the first selection; if that board is not
			// unlocked, activeIndex stays 0.
			if((int)unlockedBoardsIndices[i] == Singleton<GlobalSettings>.Instance.board)
			{
				activeIndex = i;
			}

			// The board number is cast straight to the skin enum, so board numbers and skin values
			// must line up.
			var skinEnum = (SkateboardTextureHelper.SkateboardSkins)(int)unlockedBoardsIndices[i];
			Debug.Log(skinEnum.ToString());
			Vector2 uv = SkateboardTextureHelper.GetUVOffsetOfSkin(skinEnum);
			// Only the texture offset of material 1 on the child "Board" changes, which picks
			// which part of the texture shows as the skin.
			go.transform.FindChild("Board").gameObject.renderer.materials[1].mainTextureOffset = uv;
		}
		// Every child is wrapped in transform order, including the boards that were just parented
		// above.
		for(int i=0, j=transform.GetChildCount(); i<j; i++) 
		{ 
			GameObject go = transform.GetChild(i).gameObject;
			boards.Add(new SelectablePart(go));
		} 
	}
	
	// Use this for initialization
	public void Start () {
		// The first layout snaps with no tween, so the scene opens already arranged.
		Reposition(true);
	}
}
