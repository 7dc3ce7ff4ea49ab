/*
 * Fills the object's tk2d text mesh, or else its UI Text, with the localized string for stringId
 * when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
	public class LocalizationItem : MonoBehaviour
	{
		public string stringId;

		[SerializeField] private Text m_CurrentText;

		void Start()
		{
			tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();

			if (textMesh != null)
			{
				textMesh.text = LocalizationManager.GetLocalizedString(stringId);
				textMesh.Commit();
			}
			else
			{
				OnValidate();

				if (m_CurrentText)
				{
					m_CurrentText.text = LocalizationManager.GetLocalizedString(stringId);
				}
			}
		}

		/// <summary>
		/// Also runs in the editor, caching the sibling Text.
		/// </summary>
		void OnValidate()
		{
			if (m_CurrentText == null)
			{
				m_CurrentText = GetComponent<Text>();
			}
		}
	}
}
