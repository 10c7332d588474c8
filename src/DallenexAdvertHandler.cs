using System.Collections;
using UnityEngine;
using ZenroRa;

// Finds the overlay's advert (the extension's own, else one from the service), loads its image and
// hands it on; GetAdvert makes the quad that shows it.
public class DallenexAdvertHandler {
	public delegate void onAdvertLoaded(Advert advert);
	public event onAdvertLoaded OnAdvertLoaded;

	private bool loading;

	public void PreloadNow() {
		if (loading || DallenexOverlay.instance == null || DallenexClientAPI.instance == null) return;
		loading = true;

		Advert advert = DallenexOverlay.instance.extension.GetAdvert();
		if (advert != null) {
			DallenexClientAPI.instance.dallenexIO.StartCoroutine(Load(advert));
			return;
		}

		DallenexClientAPI.instance.HandleRequest<AdvertRequest, AdvertRequestResult>(new AdvertRequest(),
			delegate(AdvertRequest request, AdvertRequestResult result, RequestState state) {
				if (state.result == RequestState.Result.SUCCESS && result.adverts.Count > 0) {
					DallenexClientAPI.instance.dallenexIO.StartCoroutine(Load(result.adverts[Random.Range(0, result.adverts.Count)]));
				} else {
					loading = false;
				}
			});
	}

	private IEnumerator Load(Advert advert) {
		if (advert.texture == null && !string.IsNullOrEmpty(advert.imageURI)) {
			WWW www = new WWW(advert.imageURI);
			yield return www;
			if (string.IsNullOrEmpty(www.error)) advert.texture = www.texture;
		}

		loading = false;
		if (advert.texture != null && OnAdvertLoaded != null) OnAdvertLoaded(advert);
	}

	// A flat square (in x and z, one unit wide) textured with the advert's image, with a collider for taps.
	public GameObject GetAdvert(Advert advert) {
		GameObject obj = new GameObject("DallenexAdvert");

		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-0.5f, 0, -0.5f), new Vector3(0.5f, 0, -0.5f), new Vector3(-0.5f, 0, 0.5f), new Vector3(0.5f, 0, 0.5f) };
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		mesh.RecalculateBounds();
		obj.AddComponent<MeshFilter>().mesh = mesh;

		MeshRenderer meshRenderer = obj.AddComponent<MeshRenderer>();
		meshRenderer.material = new Material(Shader.Find("Unlit/Texture"));
		meshRenderer.material.mainTexture = advert.texture;

		obj.AddComponent<BoxCollider>().size = new Vector3(1, 0.01f, 1);
		obj.layer = DallenexOverlay.instance.gameObject.layer;
		return obj;
	}
}
