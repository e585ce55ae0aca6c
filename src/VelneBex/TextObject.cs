using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
	[Serializable]
	public partial class TextObject : ViewerObject
	{
		[NonSerialized]
		private EventHandler m_OnTextChanged = null;

		[NonSerialized]
		private EventHandler m_OnFontSizeChanged = null;

		private bool m_drawInOverlay = false;

		private double m_depthOffset = 0.0;

		protected TextObject(Viewer viewer) : base(viewer)
		{
			try
			{
				Type |= ViewerObjectType.Marker;
				m_drawInOverlay = false;
				m_depthOffset = 0.0;
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}

		private string m_Text;

		private double m_FontSize;

		private bool m_BillboardMode = true;

		private double m_HorizontalAlignment = 0.0;

		private double m_VerticalAlignment = 0.0;

		public TextObject(Viewer viewer, string text, double fontSize) : this(viewer)
		{
			m_Text = text;
			m_FontSize = fontSize;
			UpdateTextPlate();
		}

		/// <summary>
		/// Rebuilds the mesh as the plate the glyphs are drawn on, from Text, FontSize and the
		/// alignments.
		/// </summary>
		private unsafe void UpdateTextPlate()
		{
			MelsaRen.IMesh* mesh = GetMesh();
			if (mesh != null)
			{
				Module1.Mesh_InitTextPlate(mesh, (m_Text != null) ? m_Text.Length : 0, m_FontSize, m_HorizontalAlignment, m_VerticalAlignment);
				NotifyMeshChanged(false, true, true);
			}
		}

		/// <summary>
		/// The text's anchor, the point the alignments refer to (the plate's origin); a rebuilt
		/// plate keeps it. Setting moves the text so that its anchor lies there.
		/// </summary>
		public override Vec3 Location
		{
			get
			{
				return MatrixToWorld.Mult(Vec3.Zero);
			}
		}

		public override bool LocationIsCalculatedAsBoundingBoxCenter => false;

		/// <summary>
		/// Setting a different text raises OnTextChanged (and PropertyChanged "Text").
		/// </summary>
		public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				if (m_Text != value)
				{
					m_Text = value;
					UpdateTextPlate();
					RaiseOnTextChangedEvent();
				}
			}
		}

		/// <summary>
		/// Height of the text in world units. Setting a different size raises OnFontSizeChanged.
		/// </summary>
		public double FontSize
		{
			get
			{
				return m_FontSize;
			}
			set
			{
				if (m_FontSize != value)
				{
					m_FontSize = value;
					UpdateTextPlate();
					RaiseFontSizeChangedEvent();
				}
			}
		}

		/// <summary>
		/// True (the default): the text always faces the camera.
		/// </summary>
		public bool BillboardMode
		{
			get
			{
				return m_BillboardMode;
			}
			set
			{
				m_BillboardMode = value;
			}
		}

		/// <summary>
		/// Where Location lies across the text: 0 at its left edge, 0.5 in the middle, 1 at its right.
		/// </summary>
		public double HorizontalAlignment
		{
			get
			{
				return m_HorizontalAlignment;
			}
			set
			{
				m_HorizontalAlignment = value;
				UpdateTextPlate();
			}
		}

		/// <summary>
		/// Where Location lies up the text: 0 at its bottom, 0.5 in the middle, 1 at its top.
		/// </summary>
		public double VerticalAlignment
		{
			get
			{
				return m_VerticalAlignment;
			}
			set
			{
				m_VerticalAlignment = value;
				UpdateTextPlate();
			}
		}

		public event EventHandler OnTextChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_OnTextChanged = (EventHandler)Delegate.Combine(m_OnTextChanged, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_OnTextChanged = (EventHandler)Delegate.Remove(m_OnTextChanged, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected void raise_OnTextChanged(object value0, EventArgs value1)
		{
			EventHandler eventHandler = m_OnTextChanged;
			if (eventHandler != null)
			{
				eventHandler(value0, value1);
			}
		}

		public event EventHandler OnFontSizeChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_OnFontSizeChanged = (EventHandler)Delegate.Combine(m_OnFontSizeChanged, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_OnFontSizeChanged = (EventHandler)Delegate.Remove(m_OnFontSizeChanged, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected void raise_OnFontSizeChanged(object value0, EventArgs value1)
		{
			EventHandler eventHandler = m_OnFontSizeChanged;
			if (eventHandler != null)
			{
				eventHandler(value0, value1);
			}
		}

		public void RaiseOnTextChangedEvent()
		{
			OnPropertyChanged("Text");
			EventHandler eventHandler = m_OnTextChanged;
			EventArgs e = new EventArgs();
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		public void RaiseFontSizeChangedEvent()
		{
			OnPropertyChanged("FontSize");
			EventHandler eventHandler = m_OnFontSizeChanged;
			EventArgs e = new EventArgs();
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		public double RenderDepthOffset
		{
			get
			{
				return base.RenderDepthOffset;
			}
			set
			{
				if (m_drawInOverlay)
				{
					m_depthOffset = value;
				}
				else
				{
					base.RenderDepthOffset = value;
				}
			}
		}

		public bool DrawInOverlay
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_drawInOverlay;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				if (value)
				{
					if (!m_drawInOverlay)
					{
						m_drawInOverlay = true;
						m_depthOffset = base.RenderDepthOffset;
						base.RenderDepthOffset = float.MaxValue;
					}
					return;
				}
				if (m_drawInOverlay)
				{
					m_drawInOverlay = false;
					double depthOffset = m_depthOffset;
					base.RenderDepthOffset = depthOffset;
				}
			}
		}

		public override ViewerObject CloneForSecondaryView(ISecondarySceneViewControl control)
		{
			TextObject textObject = new TextObject(control.GetViewer(), Text, FontSize);
			textObject.BillboardMode = BillboardMode;
			textObject.DrawInOverlay = m_drawInOverlay;
			textObject.HorizontalAlignment = HorizontalAlignment;
			textObject.VerticalAlignment = VerticalAlignment;
			GC.KeepAlive(this);
			return textObject;
		}
	}
}
