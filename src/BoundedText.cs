/*
 * Keeps a TextMesh inside the width, and in multiline mode also the height, of this object's
 * BoxCollider by lowering the character size and, for multiline text, inserting line breaks. New
 * text arrives through UpdateText, or is picked up in LateUpdate when other code changes the
 * TextMesh. Both paths reset the character size to its default before Refresh fits the text again,
 * so repeated shrinking never adds up. Initialize runs once, from Start or the first public call,
 * and caches the TextMesh, its starting size and a TextSizeCalculator used for measuring.
 */
using UnityEngine;
using TelraTia.Extensions;

[RequireComponent(typeof(TextMesh))]
public class BoundedText : MonoBehaviour
{
	/// <summary>
	/// Lower limit for the character size in both fitting passes.
	/// </summary>
	public float  				m_CharacterSizeMin = 0.02f;
	/// <summary>
	/// Amount taken off the character size at each try when multiline text is too tall.
	/// </summary>
	public float  				m_MultilineCharacterSizeStep = 0.5f;
	public bool   				m_IsMultiline = false;
	public Color  				m_TextColor = Color.black;
	public bool   				m_IgnoreTextColor = false;
	
	[Tooltip("Ignore the '-' character to split words when resizing. Useful if you want to display a negative number")]
	[SerializeField]
	protected bool m_MultilineIgnoreDashes = false;
	
	private TextSizeCalculator 	m_TextSizeCalculator;
	private TextMesh 			m_TextMesh;
	private float 				m_DefaultCharacterSize;
	private string 				m_CurrentText;	
	private bool 				m_IsInitialize = false;
	
	#region MonoBehaviour
	
	public float DefaultCharacterSize
	{
		get
		{
			return m_DefaultCharacterSize;
		}

		set
		{
			m_DefaultCharacterSize = value;
		}
	}

	public string CurrentText
	{
		get
		{
			return m_CurrentText;
		}
	}
	
	protected virtual void Start()
	{
		Initialize();
	}

	void OnDestroy()
	{
		m_TextSizeCalculator = null;
	}
	
	void LateUpdate()
	{
		// Refresh stores the wrapped text, so this only fires when other code has changed the
		// TextMesh.
		if(m_CurrentText != m_TextMesh.text)
		{
			if(m_DefaultCharacterSize != m_TextMesh.characterSize)
			{
				m_TextMesh.characterSize = m_DefaultCharacterSize;
			}

			Refresh();
		}
	}
	#endregion

	public virtual void UpdateText(string text)
	{
		// Makes this safe to call before Start has run.
		Initialize();
		
		// don't update if the string doesn't change
		if(text == m_TextMesh.text)
		{
			return;
		}
		
		if(m_DefaultCharacterSize != m_TextMesh.characterSize)
		{
			m_TextMesh.characterSize = m_DefaultCharacterSize;
		}

		// set the text on the text mesh
		m_TextMesh.text = text;
		
		// format the label to fit in the boxcollider
		Refresh();
	}

	public void SetTextColor(Color newTextColor)
	{
		Initialize();
		
		m_TextColor = newTextColor;
		
		GetComponent<Renderer>().material.color = m_TextColor;
	}
	
	public void ForceRefresh()
	{
		Refresh();
	}
	
	protected virtual string ParseAndReplaceText(string text)
	{
		return text;
	}
	
	protected void Refresh()
	{
		if(m_TextMesh == null)
		{
			return;
		}
		
		BoxCollider box = GetComponent<BoxCollider>();
		if(box != null)
		{
			Bounds boxBounds = box.bounds;
			// For an object that is inactive in the hierarchy, box.bounds is not used; the size is
			// rebuilt from the box size times every ancestor's localScale.
			if(!box.gameObject.activeInHierarchy)
			{
				Transform parent = box.transform.parent;
				Vector3 fullScale = box.size;
				while(parent != null)
				{
					fullScale = fullScale.Mul(parent.transform.localScale);
					parent = parent.transform.parent;
				}
				
				Vector3 boxCenter = box.transform.localPosition + box.center;
				boxBounds = new Bounds((this.transform.parent != null) ? this.transform.parent.InverseTransformPoint(boxCenter) : boxCenter, fullScale);
			}
			Vector3 prevEulerAngles = m_TextMesh.transform.eulerAngles;
			// Rotation is cleared while measuring so the sizes are taken unrotated; it is restored
			// after fitting.
			m_TextMesh.transform.eulerAngles = Vector3.zero;
			
			// set the multiline text
			if(m_IsMultiline)
			{
				string initText = m_TextMesh.text;
				m_TextMesh.text = ResolveMultilineTextSize(m_TextMesh.text, boxBounds.size.x);
				// Each pass restores the unwrapped text, lowers the size by one step but not below
				// the minimum, resets the calculator and wraps again, until the height fits or the
				// minimum is reached. Example: size 2, step 0.5, minimum 0.02 tries 1.5, 1.0, 0.5,
				// then 0.02.
				while(boxBounds.size.y < m_TextSizeCalculator.Height && m_TextMesh.characterSize > m_CharacterSizeMin)
				{
					m_TextMesh.text = initText;
					m_TextMesh.characterSize = Mathf.Max(m_TextMesh.characterSize - m_MultilineCharacterSizeStep, m_CharacterSizeMin);
					m_TextSizeCalculator.Reset();
					m_TextMesh.text = ResolveMultilineTextSize(m_TextMesh.text, boxBounds.size.x);
				}
				
				float scale = boxBounds.size.x / m_TextSizeCalculator.Width;
				if(scale < 1)
				{
					// Example: box width 4 and text width 5 give scale 0.8, so size 1 becomes 0.8;
					// the clamp never goes below the minimum and never grows the text.
					m_TextMesh.characterSize = Mathf.Clamp(m_TextMesh.characterSize * scale, m_CharacterSizeMin, m_TextMesh.characterSize);
				}
			}
			else
			{
				float scale = boxBounds.size.x / m_TextSizeCalculator.Width;
				if(scale < 1)
				{
					m_TextMesh.characterSize = Mathf.Clamp(m_TextMesh.characterSize * scale, m_CharacterSizeMin, m_TextMesh.characterSize);
				}
			}
			
			m_TextMesh.transform.eulerAngles = prevEulerAngles;
		}
		
		// update the current text
		m_CurrentText = m_TextMesh.text;
	}
	
	private void Initialize()
	{
		if(!m_IsInitialize)
		{
			m_IsInitialize = true;
			m_TextMesh = this.GetComponent<TextMesh>();
			m_DefaultCharacterSize = m_TextMesh.characterSize;
			m_CurrentText = m_TextMesh.text;
			m_TextSizeCalculator = new TextSizeCalculator(m_TextMesh);
			
			// update the format on creation
			Refresh();
			
			// set the baseColor if it is needed
			if(!m_IgnoreTextColor)
			{
				SetTextColor(m_TextColor);
			}
		}
	}
	
	private string ResolveMultilineTextSize(string input, float lineLength)
	{
		// Text that already fits on one line is returned unchanged.
		if(m_TextSizeCalculator.Width < lineLength)
		{
			return input;
		}

		// Builds lines greedily: each word, or each dash-separated piece, is added while the
		// measured line stays within lineLength, and otherwise starts a new line. A piece that
		// starts a new line keeps its dash unless it is the word's last piece. A single piece
		// wider than the line stays on its own line unbroken.
		string[] words = input.Split(' ');
		string finalStr = string.Empty;
		string curLine = string.Empty;
		
		foreach(string word in words)
		{
			// A space is added only when the line already has text.
			var testLine = (curLine == string.Empty) ? string.Empty : curLine + " ";
			var testWords = (m_MultilineIgnoreDashes) ? new string[]{word} : word.Split('-');
			var i = 0;
			foreach(var testWord in testWords)
			{
				if(i > 0)
					testLine += "-";
				
				testLine += testWord;
				// Validate the length
				if(m_TextSizeCalculator.GetTextWidth(testLine) > lineLength)
				{
					if(curLine != string.Empty)
					{
						finalStr += curLine + "\n";
					}
					curLine = testWord;
					testLine = testWord;
					if(testWords.Length > 1 )
						if(i != testWords.Length - 1)
							curLine += "-";
				}
				else
				{
					curLine = testLine;
				}
				
				i++;
			}
		}
		finalStr += curLine;
		return finalStr;
	}
}
