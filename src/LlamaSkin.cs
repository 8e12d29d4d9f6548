/*
 * Shows the llama skin with index id, using full-colour materials when that skin is unlocked and
 * desaturated ones when it is locked.
 */
using UnityEngine;

public class LlamaSkin : MonoBehaviour {

	public int id;

	public SkinnedMeshRenderer hat;
	public SkinnedMeshRenderer colar;
	public SkinnedMeshRenderer[] llamaParts;

	void Start () {
		SetLlamaSkin ();
	}


	public void SetLlamaSkin(){

		if (God._god._llamaCollorsData[id].unlocked) {
			for (int i = 0; i < llamaParts.Length; i++) {
				llamaParts [i].material = God._god._llamaCollorsData [id].materialLlama;

			}
			// Skin 0 carries no accessories, so hat and collar are hidden.
			if (id == 0) {

				hat.gameObject.SetActive (false);
				colar.gameObject.SetActive (false);

			} else {

				// This branch never re-activates hat or collar; it only swaps their material and
				// mesh.
				hat.material = God._god._llamaCollorsData [id].hat;
				colar.material = God._god._llamaCollorsData [id].colar;

				hat.sharedMesh = God._god._llamaCollorsData [id].hatMesh;
				colar.sharedMesh = God._god._llamaCollorsData [id].colarMesh;

			}
		} else {
			for (int i = 0; i < llamaParts.Length; i++) {
				llamaParts [i].material = God._god._llamaCollorsData [id].materialLlamaDessaturated;

			}
			// Locked skins follow the same hiding rule for skin 0 as unlocked ones.
			if (id == 0) {


				hat.gameObject.SetActive (false);
				colar.gameObject.SetActive (false);

			} else {

				// Locked skins keep the same meshes as unlocked ones and differ only in material.
				hat.material = God._god._llamaCollorsData [id].hatDessaturated;
				colar.material = God._god._llamaCollorsData [id].colarDessaturated;

				hat.sharedMesh = God._god._llamaCollorsData [id].hatMesh;
				colar.sharedMesh = God._god._llamaCollorsData [id].colarMesh;

			}
		}

	}
}
