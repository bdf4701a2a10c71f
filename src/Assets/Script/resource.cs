/*
 * Builds and paints runtime textures from one shared atlas, resourceTex. Awake cuts each
 * ParticleSprite rectangle out of the atlas into its own point-filtered texture, which
 * SetParticleTexture hands to particle materials later. For mesh objects, setupTexture must run
 * first. It gives the MeshRenderer's material a fresh texture cleared to transparent black.
 * drawTexture, drawNumber, DrawTime and the fill methods then copy atlas pixels into that texture
 * or overwrite it. DrawTime splits a time in seconds into fields and passes each to drawNumber,
 * which draws 8x16 glyph cells through drawTexture.
 */
using UnityEngine;

public class resource : MonoBehaviour {

	public Texture2D		resourceTex;
	public Sprite[]			ParticleSprite;
	public Material			GreenColorMaterial;
	public Sprite[]			NumberSprite = new Sprite[11];

	private Texture2D [] ParticleTex;

	// Use this for initialization
	void Awake () {
		// Holds one texture per sprite, indexed like ParticleSprite, so SetParticleTexture's no
		// must be below ParticleSprite.Length.
		ParticleTex = new Texture2D[ParticleSprite.Length];
		for(int i = 0; i < ParticleSprite.Length; i++){
			int tw = (int)(ParticleSprite[i].textureRect.width);
			int th = (int)(ParticleSprite[i].textureRect.height);
			int tx = (int)ParticleSprite[i].textureRect.x;
			int ty = (int)ParticleSprite[i].textureRect.y;

			Texture2D workTex = new Texture2D(tw, th);
			workTex.filterMode = FilterMode.Point;
			workTex.wrapMode = TextureWrapMode.Clamp;

			// Rect values are truncated to ints, and GetPixels counts ty up from the atlas's
			// bottom edge.
			Color[] c = resourceTex.GetPixels(tx, ty, tw, th);
			workTex.SetPixels(0, 0, tw, th, c);
			workTex.Apply();

			ParticleTex[i] = workTex;
		}
	}

	public void setupTexture(GameObject g){

		// Uses 100 pixels per unit of local scale and floors any fraction, so scale 1.28 x 0.32
		// gives a 128x32 texture.
		int tw = Mathf.FloorToInt(g.transform.localScale.x * 100);  
		int th = Mathf.FloorToInt(g.transform.localScale.y * 100);  

		setupTexture(tw, th, g);
	}
	public void setupTexture(int tw, int th, GameObject g){

		Texture2D workTex = new Texture2D(tw, th);
		workTex.filterMode = FilterMode.Point;
		workTex.wrapMode = TextureWrapMode.Clamp;
		// clearTexture below overwrites the new texture's initial contents with transparent black.
		workTex.Apply();

		MeshRenderer renderer = g.GetComponent<MeshRenderer>();  
		renderer.material.mainTexture = workTex;

		clearTexture(g);
	}
	
	public bool isCreatedTexture(GameObject g){

		// Unity object truthiness is used here, so an unset or destroyed texture counts as false.
		if(g.GetComponent<MeshRenderer>().material.mainTexture){
			return true;
		}
		return false;
	}

	public void clearTexture(GameObject g){

		setTextureColorFill(g, 0f, 0f, 0f, 0.0f);
	}
	
	public void setTextureColorFill(GameObject obj, float r, float g, float b, float a){

		Color fillColor = new Color(r, g, b, a);  

		MeshRenderer renderer = obj.GetComponent<MeshRenderer>();  
		Texture2D workTex = (Texture2D) renderer.material.mainTexture;  

		// Every pixel of the whole texture gets the same color, and mainTexture is expected to be
		// a Texture2D.
		Color[] colorMap = workTex.GetPixels();  
		for (int count = 0; count < colorMap.Length; count++){  
			colorMap[count] = fillColor;
		}  
		
		workTex.SetPixels(colorMap);
		workTex.Apply();
	}

	public void SetMaterialColor(GameObject obj, Color c){

		Material work = obj.GetComponent<SpriteRenderer>().material;
		work.color = c;
	}

	public void drawTexture(int tx, int ty, int tw, int th, GameObject g, int x, int y){

		MeshRenderer renderer = g.GetComponent<MeshRenderer>();
		Texture2D workTex = (Texture2D) renderer.material.mainTexture;  

		// Copies a tw x th block from atlas position (tx,ty) to (x,y) on the object's texture, and
		// the block must lie inside both textures.
		Color[] c = resourceTex.GetPixels(tx, ty, tw, th);
		workTex.SetPixels(x, y, tw, th, c);
		workTex.Apply();
	}

	// 任意の桁数の数字を描画
	public void drawNumber(GameObject g, int x, int y, int num, int width, bool align_right, bool zero_fill){

		// Builds a string whose 'x' characters mark padding cells. For num 42 and width 5 it is
		// "xxx42" when right-aligned, "00042" when zero-filled and "42xxx" when left-aligned. A
		// number longer than width gets no padding, and only its first width characters are drawn.
		string dstr = string.Empty;

		if(align_right){

			if(zero_fill){
				string format = "D" + width;
				dstr = num.ToString(format);
			} else {
				int loop = width - num.ToString().Length;
				for(int i = 0; i < loop; i++){
					dstr += "x";
				}
				dstr += num.ToString();
			}

		} else {
			dstr += num.ToString();
			int loop = width - num.ToString().Length;
			for(int i = 0; i < loop; i++){
				dstr += "x";
			}
		}

		// 描画開始
		for(int i = 0; i < width; i++){
			int work;
			// A digit picks atlas column digit*8 on row 240. Any other character, including 'x'
			// padding or a minus sign, draws the 8-pixel cell at atlas x 134.
			if(int.TryParse(dstr.Substring(i, 1), out work)){
				drawTexture(work * 8, 240, 8, 16, g, x + i * 8, y);
			} else {
				drawTexture(134, 240, 8, 16, g, x + i * 8, y);
			}
		}

		// カンマを描画
		width = num.ToString().Length;
		int pos;
		// width now holds num's digit count, not the field width. The 4x4 comma goes 2 pixels left
		// of the cell starting the last three digits. For example, right-aligned with dstr length
		// 7 at x 0 gives pos = 56 - 24 = 32, the fifth cell.
		if(width >= 4){
			if(align_right){
				pos = x + dstr.Length * 8 - 24;
			} else {
				pos = x + (width - 3) * 8;
			}

			drawTexture(116, 242, 4, 4, g, pos - 2, y + 1);
		}
		// For seven or more digits, a second comma goes before the last six digits.
		if(width >= 7){
			if(align_right){
				pos = x + dstr.Length * 8 - 48;
			} else {
				pos = x + (width - 6) * 8;
			}

			drawTexture(116, 242, 4, 4, g, pos - 2, y + 1);
		}
	}

	public void DrawTime(GameObject g, float num){
		// Draws minutes and seconds at the origin, so 125.7 seconds gives a padded "2", a 4-pixel
		// separator, then "05".
		DrawTime(g, 0, 0, num, false, true, true, false);
	}

	public void DrawTime(GameObject g, int x, int y, float num, bool isHour, bool isMin, bool isSec, bool isMSec){

		int work = x;
		if(isHour){
			// An hour count of 100 or more still gets a width of 2, so only its first two
			// characters are drawn.
			int hour = Mathf.FloorToInt(num / 3600);
			drawNumber(g, work, y, hour, 2, true, false);
			work += 16;
		}

		if(isMin){

			// A field is zero-filled only when a larger field precedes it, so the leading field
			// never shows a leading zero.
			bool isZero = false;
			if(isHour){
				isZero = true;
				drawTexture(112, 240, 4, 16, g, work, y);
				work += 4;
			}

			int min = Mathf.FloorToInt((num % 3600) / 60);
			drawNumber(g, work, y, min, 2, true, isZero);
			work += 16;
		}

		if(isSec){

			bool isZero = false;
			if(isMin){
				isZero = true;
				drawTexture(112, 240, 4, 16, g, work, y);
				work += 4;
			}

			int sec = Mathf.FloorToInt((num % 3600) % 60);
			drawNumber(g, work, y, sec, 2, true, isZero);
			work += 16;
		}

		if(isMSec){

			bool isZero = false;
			if(isSec){
				isZero = true;
				// The 4x8 decimal mark is offset 8 pixels on y from the digit row.
				drawTexture(116, 247, 4, 8, g, work, y + 8);
				work += 4;
			}

			float nums = num % 1f;
			// Hundredths are floored, so a fractional part of 0.25 gives 25.
			int centisec = Mathf.FloorToInt(nums * 100);
			drawNumber(g, work, y, centisec, 2, true, isZero);
		}
	}
	
	public void deleteTexture(GameObject g){

		MeshRenderer renderer = g.GetComponent<MeshRenderer>();  
		Texture2D workTex = (Texture2D) renderer.material.mainTexture;  
		
		if(workTex != null){
			// Only the texture is destroyed, and the material's reference then compares as null,
			// so isCreatedTexture returns false.
			Destroy(workTex);
		}

	}

	// テクスチャを作る
	public void CreateParticleTexture(int tx, int ty, int tw, int th, GameObject g){

		// Makes the same cut-out as Awake, but for any atlas rectangle, creating a new texture on
		// every call.
		Texture2D workTex = new Texture2D(tw, th);
		workTex.filterMode = FilterMode.Point;
		workTex.wrapMode = TextureWrapMode.Clamp;

		Color[] c = resourceTex.GetPixels(tx, ty, tw, th);
		workTex.SetPixels(0, 0, tw, th, c);
		workTex.Apply();

		Material mat = g.GetComponent<ParticleSystemRenderer>().material;
		mat.mainTexture = workTex;
		g.GetComponent<ParticleSystemRenderer>().material = mat;
	}

	public void SetParticleTexture(GameObject g, int no){

		Material mat = g.GetComponent<ParticleSystemRenderer>().material;
		// Shares the texture cached in Awake instead of creating one.
		mat.mainTexture = ParticleTex[no];
	}

	public Vector2 GetSpriteWorldSize(GameObject g){

		SpriteRenderer sr = g.GetComponent<SpriteRenderer>();

		Rect codeRect = sr.sprite.textureRect;
		Vector3 realscale = sr.transform.localScale;

		// Multiplies rect pixels by scale at 100 pixels per unit, then halves the result, so a
		// 64-pixel-wide sprite at scale 2 gives 0.64.
		float w = (codeRect.xMax - codeRect.xMin) * realscale.x * 0.01f * 0.5f;
		float h = (codeRect.yMax - codeRect.yMin) * realscale.y * 0.01f * 0.5f;
		
		return new Vector2(w, h);
	}
}
