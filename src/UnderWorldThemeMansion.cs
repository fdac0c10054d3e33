/*
 * Places one under world theme image and restores it later. OnInitialize finds
 * Image_UnderLevelTheme plus the two-digit theme number, sets its material's _Fade to 1, remembers
 * its local position and moves it to vPos. OnReset sets _Fade to 0 and puts it back.
 */
using UnityEngine;

public class UnderWorldThemeMansion {

	private GameObject m_objThemeMansion = null;
	private Renderer m_ThemeRenderer = null;
	private Vector3 m_vPrevPos = Vector3.zero;

	public void OnInitialize(int nThemeLevel, Vector3 vPos) {
		
		string strThemeName = "Image_UnderLevelTheme" + nThemeLevel.ToString("00");
		m_objThemeMansion = GameObject.Find(strThemeName);

		if (m_objThemeMansion != null) {

			m_ThemeRenderer = m_objThemeMansion.GetComponent<Renderer>();
			if (m_ThemeRenderer != null && m_ThemeRenderer.material != null )
				m_ThemeRenderer.material.SetFloat("_Fade", 1.0f);

			m_vPrevPos = m_objThemeMansion.transform.localPosition;
			m_objThemeMansion.transform.localPosition = vPos;
		}
	}

	public Transform GetTransform() {
		if (m_objThemeMansion == null)
			return null;

		return m_objThemeMansion.transform;
	}
	
	public void OnReset() {
		
		if (m_objThemeMansion != null) {

			m_ThemeRenderer = m_objThemeMansion.GetComponent<Renderer>();
			if (m_ThemeRenderer != null && m_ThemeRenderer.material != null) {
				m_ThemeRenderer.material.SetFloat("_Fade", 0.0f);
				m_ThemeRenderer = null;
			}
			m_objThemeMansion.transform.localPosition = m_vPrevPos;
			// Forgets the object after restoring it, so GetTransform returns null and a second
			// OnReset does nothing.
			m_objThemeMansion = null;
		}
	}
}
