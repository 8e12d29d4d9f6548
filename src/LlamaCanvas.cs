/*
 * Dresses the displayed llama in the currently selected skin from God's colour data and plays one
 * of the canvas animations.
 */
using UnityEngine;

public class LlamaCanvas : MonoBehaviour {
     
	public Animator _anim;
	public SkinnedMeshRenderer hat;
	public SkinnedMeshRenderer colar;
	public SkinnedMeshRenderer[] llamaParts;

	private string canvasAnimation=string.Empty;

	void Start () {
		SetLlamaSkin ();
	}

	void OnEnable(){
		_anim.Play ("LlamaCanvas_2");
	}


	public void SetLlamaSkin(){
       
		int id = God._god.currentLlama;
		for (int i = 0; i < llamaParts.Length; i++) {
			llamaParts [i].material = God._god._llamaCollorsData [id].materialLlama;
            
		}

		// Skin 0 has no hat or collar, so both are hidden; any other skin gets its hat and collar
		// material and mesh swapped in.
		if (id == 0) {
			

			hat.gameObject.SetActive(false);
			colar.gameObject.SetActive(false);

		} else {
			hat.material = God._god._llamaCollorsData [id].hat;
			colar.material = God._god._llamaCollorsData [id].colar;

			hat.sharedMesh = God._god._llamaCollorsData [id].hatMesh;
			colar.sharedMesh = God._god._llamaCollorsData [id].colarMesh;

			hat.gameObject.SetActive(true);
			colar.gameObject.SetActive(true);
			
		}

		// Picks variant 1 or 2 on the first call (the int Range maximum is exclusive) and reuses
		// it on later calls.
		if (canvasAnimation == string.Empty) {
			canvasAnimation = "LlamaCanvas_" +Random.Range(1,3);
		}

		_anim.Play (canvasAnimation,0,0);
	}
}
