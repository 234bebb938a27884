/*
 * Builds a hanging ladder in Awake as a chain of hinged pieces below this transform. It has five
 * pieces, plus the selected vehicle's Ladder value when this prefab's choppaId matches that
 * vehicle. Needs ChoppaPrefabType on the root.
 */
using UnityEngine;

public class ExternalLadder : MonoBehaviour {
	
	public Rigidbody2D connectedBody;
	public GameObject ladderPrefab;
	
	protected GameObject[] ladderPieces;
	
	void Awake () {
		Transform parentTransform = transform;
	
		GameObject previousLadderPiece = null;
		int ladderPieceCount = 5;
	
		if (GlobalPlayerState.Instance.SelectedChoppa.Id == transform.root.GetComponent<ChoppaPrefabType>().choppaId) {
			ladderPieceCount += GlobalPlayerState.Instance.SelectedChoppa.Ladder;
		}
	
		ladderPieces = new GameObject[ladderPieceCount];
		
		for (int i=0; i < ladderPieceCount; i++) {
			GameObject ladderPiece = Instantiate(ladderPrefab);
			ladderPiece.transform.parent = parentTransform;
	
			HingeJoint2D hingeJoint = ladderPiece.GetComponent<HingeJoint2D>();
	
			if (previousLadderPiece == null) {
				hingeJoint.connectedBody = connectedBody;
				hingeJoint.connectedAnchor = parentTransform.localPosition;
				hingeJoint.anchor = new Vector2(0.0f, 0.125f);
	
				ladderPiece.transform.position = parentTransform.position + new Vector3(0, -0.4f, 0);
			}
			else {
				hingeJoint.connectedBody = previousLadderPiece.GetComponent<Rigidbody2D>();
				// Anchors 0.125 above this piece and 0.125 below the previous one match the 0.25
				// spacing. For example, piece 3 starts at -0.4 - 0.75 = -1.15.
				hingeJoint.connectedAnchor = new Vector3(0.0f, -0.125f);
				hingeJoint.anchor = new Vector2(0.0f, 0.125f);
				
				ladderPiece.transform.position = parentTransform.position + new Vector3(0, -0.4f + i * -0.25f, 0);
			}
			
			previousLadderPiece = ladderPiece;
			
			if (i == ladderPieceCount - 1) {
				// Only the bottom piece is tagged, and DieZone ignores colliders with this tag.
				ladderPiece.tag = "Ladder";
			}
	
			ladderPieces[i] = ladderPiece;
		}
	}
}
