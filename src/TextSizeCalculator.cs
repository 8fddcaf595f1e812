/*
 * Measures rendered text size on a TextMesh by briefly showing single characters and reading the
 * renderer's bounds, caching each character's width in a hashtable. Every width query clears the
 * cache, re-measures the space and 'a' baselines, sums widths per line and keeps the widest line,
 * then restores the mesh's original text.
 */
using UnityEngine;
using System.Collections;

public class TextSizeCalculator {
	private TextMesh mMesh;
	private Renderer mRenderer;
	private Hashtable mWidthHash = new Hashtable();

	public TextSizeCalculator(TextMesh tMesh) {
		mMesh = tMesh;
		mRenderer = tMesh.GetComponent<Renderer>();
		mWidthHash = new Hashtable();
		getSpaceWidth();
	}

	public float Width {
		get {
			return GetTextWidth(mMesh.text);
		}
	}
	
	public float Height {
		get {
			return mRenderer.bounds.size.y;
		}
	}
	
	public void Reset(){
		mWidthHash.Clear();
		getSpaceWidth();
	}
	
	public float GetTextWidth(string text) {
		Reset();
		char[] chars = text.ToCharArray();
		float maxLength = 0f;
		float currLength = 0f;
		string origText = mMesh.text;
		
		// Widths add up per line, and a newline closes the current line; with 'a'=2 and 'b'=3,
		// "ab\na" gives lines of 5 and 2 and returns 5.
		foreach (char c in chars) {
			if (c == '\n') {
				// reset
				if (currLength > maxLength) {
					maxLength = currLength;
				}
				currLength = 0;
			}
			else {
				if (mWidthHash.ContainsKey(c)) {
					currLength += (float)mWidthHash[c];
				}
				else {
					mMesh.text = string.Empty + c;
					
					var parentTransform = mRenderer.gameObject.transform.parent;
					// When the object is inactive in the hierarchy and its bounds read zero, it is
					// moved to the scene root so an object that is active on its own can still be
					// measured; the saved parent is restored right after the read.
					if (!mRenderer.gameObject.activeInHierarchy) {
						if (mRenderer.bounds.size.x == 0 && mRenderer.bounds.size.y == 0) {
							mRenderer.gameObject.transform.parent = null;
							if (!mRenderer.gameObject.activeSelf) {
								Debug.LogWarning("The renderer: " + mRenderer.gameObject.name + " is deactivated so bounds were unable to be calculated for text width calculations.");
							}
						}
					}
					
					float width = mRenderer.bounds.size.x;
					mRenderer.gameObject.transform.parent = parentTransform;
					
					if (!mWidthHash.ContainsKey(c))
						mWidthHash.Add(c, width);
					
					currLength += width;
				}
			}
		}
		
		if (currLength > maxLength) {
			maxLength = currLength;
		}
		
		mMesh.text = origText;
		return maxLength;
	}
	
	/// Uses width of 'a' to determine width of pixel
	private void getSpaceWidth() {
		string origText = mMesh.text;
		
		// get the pixel size
		mMesh.text = "a";
		float pixelWidth = mRenderer.bounds.size.x;
		
		mMesh.text = "a a";
		// With "a" measuring 10 and "a a" measuring 25, the space width is 25 - 2*10 = 5.
		float spaceWidth = mRenderer.bounds.size.x - 2 * pixelWidth;
		
		mWidthHash.Add(' ', spaceWidth);
		mWidthHash.Add('a', pixelWidth);
		mMesh.text = origText;
	}
}
