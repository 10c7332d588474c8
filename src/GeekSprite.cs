/*
 * Builds and maintains this object's mesh: a grid of tiled quads copied from the referenced
 * sprite's QuadData, with UV contraction and flipping, alignment, cropping and corner colors.
 * SwapSprite checks a reference and then calls RegenerateMesh, which rebuilds everything from
 * sprite and config in a fixed order. RegenerateMesh ends by dropping the cached currentQuadData
 * and firing OnSpriteRegenerated. Listeners such as the slice components read currentQuadData in
 * that event, and it is rebuilt lazily from the mesh now on the MeshFilter.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer),typeof(MeshFilter))]
public class GeekSprite : MonoBehaviour {
	public event Action OnSpriteRegenerated;

	public const float DEPTH_ALTERATION = 0;
	
	public GeekSpriteReference sprite;
	
	public SpriteConfigData config = new SpriteConfigData();

	public bool showEditorDetails = true;
	
	
	/// <summary>
	/// Null means currentQuadData must be measured again from the mesh on its next read.
	/// </summary>
	QuadData _currentQuadData;
	
	MeshFilter _meshFilter;
	MeshRenderer _meshRenderer;
		
	/// <summary>
	/// Source geometry before tiling, alignment or crop; null without a reference, and it throws if
	/// the reference no longer resolves.
	/// </summary>
	public QuadData originalQuadData{ get{
		return sprite==null?null:sprite.data;
	}}
	
	/// <summary>
	/// Measured from the built mesh, so it includes tiling, alignment and crop; cached until
	/// RaiseRegenerationEvent clears it.
	/// </summary>
	public QuadData currentQuadData {get{
		if (_currentQuadData==null){
			return _currentQuadData = new QuadData( meshFilter.sharedMesh );
		} else {
			return _currentQuadData;
		}
	}}
	
	public MeshFilter meshFilter{get{
		if(_meshFilter==null){
			return _meshFilter = GetComponent<MeshFilter>();
		} else {
			return _meshFilter;
		}
	}}
	
	public MeshRenderer meshRenderer{get{
		if(_meshRenderer==null){
			return _meshRenderer = GetComponent<MeshRenderer>();
		} else {
			return _meshRenderer;
		}
	}}
		void Awake(){

			// Static objects in play mode keep their existing mesh; otherwise the mesh is rebuilt
			// with the current config, and an unresolvable reference is skipped.
			if (Application.isPlaying && gameObject.isStatic){

			}
			else{
				SwapSprite(sprite);
			}

	}
	
	public void ClearMesh(){
		// Nulling sharedMesh first makes RegenerateMesh create a fresh Mesh in edit mode instead
		// of reusing the old one.
		meshFilter.sharedMesh = null;
		RegenerateMesh();
	}
	
	void OnDestroy(){
		if (Application.isPlaying){
			Destroy(meshFilter.mesh);
			meshFilter.mesh = null;
		}
	}
	
	public void RaiseRegenerationEvent(){
		// The cache is cleared before listeners run because they read currentQuadData and would
		// otherwise get the old corners.
		_currentQuadData = null;
		if(OnSpriteRegenerated!=null) OnSpriteRegenerated();
	}
	
	public void SwapSprite(GeekSpriteReference newSprite, SpriteConfigData newConfig){
		// An invalid reference leaves both sprite and config unchanged.
		if(newSprite==null||!newSprite.IsValid()) return;
		
		config = newConfig;
		sprite = newSprite;
		RegenerateMesh();
		
	}
	
	public void SwapSprite(GeekSpriteReference newSprite){
		SwapSprite(newSprite, config);
	}

	public void RegenerateMesh(){
		if(sprite==null) return;
				
		meshRenderer.sharedMaterial = sprite.collection.LoadMaterial();
				
	
				
		// Each tile takes four vertices and six triangle indices, so 3 by 2 tiles give 24 vertices
		// and 36 indices.
		Vector3[] meshVerts = new Vector3[config.totalVerts];
		Vector2[] meshUVs = new Vector2[config.totalVerts];	
		int[] meshTris = new int[config.totalTri];
		Color[] meshColors = new Color[config.totalVerts];
		
		float xPos = 0;
		float yPos = 0;
		Mesh newMesh;
		
		if(Application.isPlaying){
			newMesh = meshFilter.mesh;
		} else if (meshFilter.sharedMesh==null) {
			newMesh = new Mesh();
		} else {
			newMesh = meshFilter.sharedMesh;
		}
		
		int count = 0;
		// Tiles are filled column by column; count*4 is the first vertex slot of each tile.
		for ( int x = 0; x < config.tilesX; x++ ){
			for( int y = 0; y < config.tilesY; y++ ){
				originalQuadData.PushTo(
					ref meshVerts, 
					ref meshUVs, 
					ref meshTris, 
					ref meshColors,
					new Vector3(xPos, -yPos, x%2 == y%2?-0f * config.paddingY:0) + new Vector3(0,0,config.offsetZ),
					count*4,
					config.scaleX * config.scale,
					config.scaleY * config.scale
				);
				count++;
				// Rows step downward; paddingY shortens the row step while paddingX widens the
				// column step, e.g. width 1, scale 2, paddingX 0.5 puts columns at 0, 2.5 and 5.
				yPos+=originalQuadData.meshHeight*(config.scaleY * config.scale) - config.paddingY;
			}
			yPos = 0;
			xPos+=originalQuadData.meshWidth*(config.scaleX * config.scale) + config.paddingX;
		}
		
		// Contraction is in texels of the material's main texture, so 1 on a 512-wide texture
		// moves a UV by 1/512.
		Texture mainTexture = meshRenderer.sharedMaterial.mainTexture;
		float texelWidth = 1.0f / mainTexture.width;
		float texelHeight = 1.0f / mainTexture.height;
		
		// Per quad, left adds to x of the first and fourth UV, right subtracts from x of the
		// second and third, top subtracts from y of the first two, bottom adds to y of the last
		// two.
		for ( int i = 0; i < meshUVs.Length; i+=4 ){
			meshUVs[i] += new Vector2(texelWidth * config.contractUVLeft, texelHeight * -config.contractUVTop);
			meshUVs[i+1] += new Vector2(texelWidth * -config.contractUVRight, texelHeight * -config.contractUVTop);
			meshUVs[i+2] += new Vector2(texelWidth * -config.contractUVRight, texelHeight * config.contractUVBottom);
			meshUVs[i+3] += new Vector2(texelWidth * config.contractUVLeft, texelHeight * config.contractUVBottom);
			
			// Equals swapUVX XOR (tileUVX and an even quad): swap alone flips every quad, tile
			// alone quads 0, 2, 4, both the odd ones; parity follows fill order, not grid
			// position.
			if(config.swapUVX && (!config.tileUVX || (i%8)!=0) || (!config.swapUVX && config.tileUVX && (i%8)==0)){
				Vector2 temp = meshUVs[i];
				meshUVs[i] = meshUVs[i+1];
				meshUVs[i+1] = temp;
				
				temp = meshUVs[i+3];
				meshUVs[i+3] = meshUVs[i+2];
				meshUVs[i+2] = temp;
			}
			
			if(config.swapUVY && (!config.tileUVY || (i%8)!=0) || (!config.swapUVY && config.tileUVY && (i%8)==0)){
				Vector2 temp = meshUVs[i];
				meshUVs[i] = meshUVs[i+3];
				meshUVs[i+3] = temp;
				
				temp = meshUVs[i+1];
				meshUVs[i+1] = meshUVs[i+2];
				meshUVs[i+2] = temp;
			}
			
		}
				
		// Vertices are set before triangles so new indices never point past the vertex array left
		// by Clear.
		newMesh.Clear();
		newMesh.vertices = meshVerts;
		newMesh.uv = meshUVs;
		newMesh.colors = meshColors;
		newMesh.triangles = meshTris; 
		
		// ALIGN
		if(config.alignType!=SpriteConfigData.Align.BOTTOM_LEFT){
			// Extents come from the whole tiled mesh, so the grid shifts as one block; e.g. CENTER
			// on a 4 by 2 mesh moves every vertex by (-2, -1).
			QuadData preAlignQuad = new QuadData(newMesh);
			
			for ( int i = 0; i < meshVerts.Length; i++ ){
				if(config.alignType==SpriteConfigData.Align.CENTER){
					meshVerts[i] = new Vector3(meshVerts[i].x-preAlignQuad.meshWidth*.5f, meshVerts[i].y-preAlignQuad.meshHeight*.5f, meshVerts[i].z);
				} else if(config.alignType==SpriteConfigData.Align.BOTTOM_CENTER){
					meshVerts[i] = new Vector3(meshVerts[i].x-preAlignQuad.meshWidth*.5f, meshVerts[i].y, meshVerts[i].z);
				} else if(config.alignType==SpriteConfigData.Align.BOTTOM_RIGHT){
					meshVerts[i] = new Vector3(meshVerts[i].x-preAlignQuad.meshWidth, meshVerts[i].y, meshVerts[i].z);
				} else if(config.alignType==SpriteConfigData.Align.LEFT_CENTER){
					meshVerts[i] = new Vector3(meshVerts[i].x, meshVerts[i].y-preAlignQuad.meshHeight*.5f, meshVerts[i].z);
				} else if(config.alignType==SpriteConfigData.Align.RIGHT_CENTER){
					meshVerts[i] = new Vector3(meshVerts[i].x-preAlignQuad.meshWidth, meshVerts[i].y-preAlignQuad.meshHeight*.5f, meshVerts[i].z);
				} else if(config.alignType==SpriteConfigData.Align.TOP_CENTER){
					meshVerts[i] = new Vector3(meshVerts[i].x-preAlignQuad.meshWidth*.5f, meshVerts[i].y-preAlignQuad.meshHeight, meshVerts[i].z);
				} else if(config.alignType==SpriteConfigData.Align.TOP_LEFT){
					meshVerts[i] = new Vector3(meshVerts[i].x, meshVerts[i].y-preAlignQuad.meshHeight, meshVerts[i].z);
				} else if(config.alignType==SpriteConfigData.Align.TOP_RIGHT){
					meshVerts[i] = new Vector3(meshVerts[i].x-preAlignQuad.meshWidth, meshVerts[i].y-preAlignQuad.meshHeight, meshVerts[i].z);
				}
			}
			newMesh.vertices = meshVerts;
		}
		



		// Only xMax and yMax are read; the default 1, 1 skips cropping.
		if (config.crop.xMax!=1 || config.crop.yMax!=1){
			ApplyCrop(newMesh);
		}
		
		newMesh.Optimize();
		meshFilter.mesh = newMesh;	
		
		meshFilter.sharedMesh.RecalculateBounds ();
		


		// Overwrites the colors PushTo wrote, then notifies listeners last, once the mesh is
		// final.
		UpdateColors();

		RaiseRegenerationEvent();
	}
	
	
	
	/// <summary>
	/// Moves three corners of the whole mesh and leaves topLeft fixed; offsets are negative, e.g.
	/// width 4 with xMax 0.75 gives -1.
	/// </summary>
	void ApplyCrop(Mesh mesh){
		QuadData preCropQuad = new QuadData(mesh);
		
		float cropPercentWidth = -(preCropQuad.meshWidth - (preCropQuad.meshWidth * config.crop.xMax));
		float cropPercentHeight = -(preCropQuad.meshHeight - (preCropQuad.meshHeight * config.crop.yMax));
		
		Vector3[] meshVerts = mesh.vertices;
		Vector2[] meshUV = mesh.uv;
		
		float ratioX = -(preCropQuad.bottomLeft.uv.x - preCropQuad.bottomRight.uv.x);
		float ratioY = (preCropQuad.topRight.uv.y - preCropQuad.bottomRight.uv.y);

		// UVs move by the same share of the UV span: a -1 offset on source width 2 at scale 2 is
		// -0.25 of ratioX.
		float xCropScale = (cropPercentWidth/(originalQuadData.meshWidth*config.scale));
		float yCropScale = (cropPercentHeight/(originalQuadData.meshHeight*config.scale));
		
		preCropQuad.bottomLeft.pos += new Vector3(0,cropPercentHeight,0);
		preCropQuad.topRight.pos += new Vector3(cropPercentWidth,0,0);
		preCropQuad.bottomRight.pos += new Vector3(cropPercentWidth, cropPercentHeight, 0);
		
		preCropQuad.bottomLeft.uv += new Vector2(0,ratioY*yCropScale);
		preCropQuad.topRight.uv += new Vector2(ratioX*xCropScale,0);
		preCropQuad.bottomRight.uv += new Vector2(ratioX*xCropScale, ratioY*yCropScale);
		
	
		
		meshVerts[preCropQuad.bottomLeft.index] = preCropQuad.bottomLeft.pos;
		meshVerts[preCropQuad.topRight.index] = preCropQuad.topRight.pos;
		meshVerts[preCropQuad.bottomRight.index] = preCropQuad.bottomRight.pos;
		
		meshUV[preCropQuad.bottomLeft.index] = preCropQuad.bottomLeft.uv;
		meshUV[preCropQuad.topRight.index] = preCropQuad.topRight.uv;
		meshUV[preCropQuad.bottomRight.index] = preCropQuad.bottomRight.uv;
			
		mesh.vertices = meshVerts;
		mesh.uv = meshUV;
	}
	
	/// <summary>
	/// Every tile gets the same four corner colors; needs at least four colors and totalVerts
	/// matching the mesh, as right after RegenerateMesh.
	/// </summary>
	public void UpdateColors(){
		Mesh mesh = meshFilter.sharedMesh;
		if(mesh==null) return;
		Color[] meshColors = new Color[config.totalVerts];
		for ( int i = 0; i < meshColors.Length; i++ ){
			meshColors[i] = config.colors[i%4];
		}
		
		mesh.colors = meshColors;
	}
	
}
