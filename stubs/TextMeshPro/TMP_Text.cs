// Stand-in for TextMeshPro: text labels with colour, font and a size worked out from the text; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	/// <summary>
	/// A label. Its size comes from the text without rich-text tags: each character is fontSize * 0.5
	/// wide and each line fontSize high (world units at scale 1). Like TextMeshPro it has a
	/// RectTransform and a MeshFilter whose mesh is the text's box, so its MeshRenderer's bounds are
	/// the text's.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]
	public class TMP_Text : MonoBehaviour
	{
		static readonly Regex RichTextTag = new Regex("<[^>]*>");

		[SerializeField] string m_text = string.Empty;
		[SerializeField] UnityEngine.Color m_color = UnityEngine.Color.white;
		[SerializeField] TMP_FontAsset m_font;
		[SerializeField] float m_fontSize = 0.4f;

		public UnityEngine.Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public TMP_FontAsset font
		{
			get { return m_font; }
			set { m_font = value; }
		}

		public float fontSize
		{
			get { return m_fontSize; }
			set
			{
				m_fontSize = value;
				ForceMeshUpdate();
			}
		}

		public string text
		{
			get { return m_text; }
			set
			{
				m_text = value ?? string.Empty;
				ForceMeshUpdate();
			}
		}

		public float alpha
		{
			get { return color.a; }
			set { m_color.a = value; }
		}

		/// <summary>True when the label's font lacks a character of its text.</summary>
		public bool thereIsMissingGlyph
		{
			get { return font != null && !font.HasCharacters(VisibleText()); }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		/// <summary>Width of the longest line, unscaled.</summary>
		public float renderedWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in VisibleText().Split('\n'))
					longest = System.Math.Max(longest, line.Length);
				return longest * fontSize * 0.5f;
			}
		}

		/// <summary>Height of all lines, unscaled.</summary>
		public float renderedHeight
		{
			get { return m_text.Length == 0 ? 0f : VisibleText().Split('\n').Length * fontSize; }
		}

		/// <summary>The rendered size scaled by the label's world scale, centred on its world position.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(renderedWidth * System.Math.Abs(scale.x), renderedHeight * System.Math.Abs(scale.y), 0f));
			}
		}

		/// <summary>Makes the mesh the text's box, centred on the label.</summary>
		public void ForceMeshUpdate()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter == null)
				return;
			float x = renderedWidth / 2f, y = renderedHeight / 2f;
			Mesh mesh = filter.mesh;
			mesh.vertices = new[] { new Vector3(-x, -y, 0f), new Vector3(-x, y, 0f), new Vector3(x, y, 0f), new Vector3(x, -y, 0f) };
			mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		}

		void Awake()
		{
			ForceMeshUpdate();
		}

		/// <summary>Lays out the given text as the label's text.</summary>
		public TMP_TextInfo GetTextInfo(string text)
		{
			this.text = text;
			return new TMP_TextInfo();
		}

		string VisibleText()
		{
			return RichTextTag.Replace(m_text, string.Empty);
		}
	}

	public class TextMeshPro : TMP_Text
	{
	}

	public class TMP_TextInfo
	{
	}
}
