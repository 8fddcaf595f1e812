/*
 * Swaps this renderer's material to a world-space mask shader and keeps the shader's mask values
 * in step with a separate anchor transform. SetMask supplies the anchor, mask texture and raw
 * size. From then on, each LateUpdate sends the anchor's position, a rotation matrix and the size,
 * so the mask follows objects moved during Update. Awake saves the original shader so that
 * clearing IsActive can restore it.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class WorldSpaceMask : MonoBehaviour
{
	[SerializeField]
	private bool m_UseBinaryAlpha;

	private Transform m_MaskAnchor;

	private Texture2D m_MaskTexture;

	/// <summary>
	/// Saved in Awake before the mask shader replaces it. If no material existed then, it stays
	/// null and RevertShader does nothing.
	/// </summary>
	private Shader m_PreviousShader;

	[SerializeField]
	private bool m_IsActive = true;

	private Vector2 m_RawMaskTextureSize = Vector2.zero;

	public bool IsActive
	{
		get
		{
			return m_IsActive;
		}
		set
		{
			m_IsActive = value;
			if (GetComponent<Renderer>().material != null)
			{
				if (m_IsActive)
				{
					ApplyShader();
					GetComponent<Renderer>().material.SetTexture("_MaskTex", m_IsActive ? m_MaskTexture : null);
				}
				else
				{
					RevertShader();
				}
			}
		}
	}

	private void Awake()
	{
		if (GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null)
		{
			m_PreviousShader = GetComponent<Renderer>().material.shader;
		}
		if (m_IsActive)
		{
			ApplyShader();
		}
	}

	private void LateUpdate()
	{
		UpdateMask();
	}

	private void OnDestroy()
	{
		m_MaskAnchor = null;
		m_MaskTexture = null;
	}

	private void UpdateMask()
	{
		Material material = GetComponent<Renderer>().material;
		// Nothing is sent until SetMask has given both an anchor and a texture.
		if (material == null || m_MaskAnchor == null || m_MaskTexture == null)
		{
			return;
		}
		Vector3 worldScale = GetWorldScale(base.transform);
		material.SetVector("_MaskCenter", m_MaskAnchor.position);
		// Z is negated when exactly one of the X and Y world scales is negative. Scale (-1, 1)
		// turns z into -z, while (-1, -1) leaves it unchanged. Only a sign flips, so the
		// quaternion stays unit length.
		Quaternion rotation = new Quaternion(m_MaskAnchor.rotation.x, m_MaskAnchor.rotation.y, m_MaskAnchor.rotation.z * (worldScale.x >= 0f ? 1f : -1f) * (worldScale.y >= 0f ? 1f : -1f), m_MaskAnchor.rotation.w);
		Matrix4x4 value = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);
		material.SetMatrix("_MaskRotationMatrix", value);
		material.SetVector("_MaskSize", m_RawMaskTextureSize);
	}

	public void SetMask(Transform maskAnchor, Texture2D maskTexture, Vector2 rawMaskTextureSize)
	{
		m_MaskAnchor = maskAnchor;
		m_MaskTexture = maskTexture;
		m_RawMaskTextureSize = rawMaskTextureSize;
		if (GetComponent<Renderer>().material != null)
		{
			GetComponent<Renderer>().material.SetTexture("_MaskTex", m_MaskTexture);
		}
		UpdateMask();
	}

	/// <summary>
	/// Multiplies local scales up the parent chain and ignores rotation. For example, (2, 1, 1)
	/// under a parent at (1, -1, 1) gives (2, -1, 1).
	/// </summary>
	public static Vector3 GetWorldScale(Transform objectTransform)
	{
		if (objectTransform == null)
		{
			return Vector3.one;
		}
		return GetWorldScale(objectTransform.parent, objectTransform.localScale);
	}

	/// <summary>
	/// With binary alpha on, any positive value is sent as 1 (0.3 becomes 1), and zero or less
	/// passes through unchanged.
	/// </summary>
	public void SetAlpha(float alpha)
	{
		if (m_UseBinaryAlpha && alpha > 0f)
		{
			GetComponent<Renderer>().material.SetFloat("_MaskAlpha", 1f);
		}
		else
		{
			GetComponent<Renderer>().material.SetFloat("_MaskAlpha", alpha);
		}
	}

	private void RevertShader()
	{
		if (GetComponent<Renderer>().material != null && m_PreviousShader != null)
		{
			GetComponent<Renderer>().material.shader = m_PreviousShader;
		}
	}

	private void ApplyShader()
	{
		if (GetComponent<Renderer>().material != null)
		{
			GetComponent<Renderer>().material.shader = Shader.Find("TelraTia/World Space Mask");
		}
	}

	private static Vector3 GetWorldScale(Transform nextTransform, Vector3 cumulativeScale)
	{
		if (nextTransform == null)
		{
			return cumulativeScale;
		}
		return GetWorldScale(nextTransform.parent, new Vector3(cumulativeScale.x * nextTransform.localScale.x, cumulativeScale.y * nextTransform.localScale.y, cumulativeScale.z * nextTransform.localScale.z));
	}
}
