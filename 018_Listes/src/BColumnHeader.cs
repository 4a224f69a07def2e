using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DalvaFen;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace Listes
{
	[DesignTimeVisible(false)]
	public class BColumnHeader : Component, IDonneeTransform
	{
		internal ColumnCasing _FormatChamp = ColumnCasing.Defaut;
		public event EventHandler Comportement;
		public event EventHandler<ContextEventArgs> EvContextAffichage;
		/// <summary>
		/// Each read builds a new set of arguments and returns whatever the handler puts into it.
		/// With no handler, the result is null.
		/// </summary>
		public object ContextAffichage
		{
			get
			{
				// A fresh object on each read keeps a value from one call from carrying over into
				// the next.
				ContextEventArgs _EventArgs = new ContextEventArgs();
				if (EvContextAffichage != null)
				{
					EvContextAffichage(this, _EventArgs);
				}
				return _EventArgs.ContextAffichage;
			}
		}

		[Description("Vraix force la colonne è rester caché"),
		Browsable(true),
		Category("Visible"),
		DefaultValue(false)
		]
		public bool NonVisible
		{
			get { return _NonVisible; }
			set
			{
				// Hiding the column saves the current width only on the first change to hidden.
				// Setting true again does not overwrite the saved width with 0.
				if (value)
				{
					//Changer la largeur sauvegardé dans l'inspecteur de donnée
					if (_NonVisible != value)
					{
						sauvw = Width;
					}
					// Cacher runs before _NonVisible is set, so its Width = 0 goes through the
					// visible branch of the setter.
					Cacher();
					_NonVisible = value;
				}
				else
				{
					if (_NonVisible != value)
					{
						// The flag is cleared before Width is restored. Otherwise the Width setter
						// would force the width back to 0.
						_NonVisible = value;
						// The width is restored from sauvw. If the column was never hidden through
						// this property, sauvw is still 0.
						Width = sauvw;
						if (_ListView != null)
						{
							_ListView.OnEvVisibleColonne();
						}
					}
				}
			}
		}

		private bool _AutoTotal;

		#region _EvColonneEdit
		internal event BListView.PEdit _EvColonneEdit;
		#endregion

		#region Lieur

		private int _Lieur;
		/// <summary>
		/// Le lieur est le moyen de réunir certaines colonne ensemble.
		/// </summary>
		[Description("Retourne ou définit le lien entre les colonnes"),
		Browsable(true),
		Category("TitreSuperieur"),
		DefaultValue(0)
		]
		public int Lieur
		{
			get { return _Lieur; }
			set
			{
				_Lieur = value;
				// Repaints happen only when the list applies changes immediately. Otherwise the
				// new value shows at the next redraw.
				if (_ListView != null && _ListView._ImediateModification)
				{
					_ListView.bPanel.Invalidate();
				}
			}
		}
		#endregion

		#region Alignement Titre

		private ContentAlignment _SAlign = ContentAlignment.MiddleLeft;
		/// <summary>
		/// Représente le champ d'affectation et de lecture de l'Alignement de l'image
		/// </summary>
		[
		Description("Retourne ou définit la possition du titre sur la barre de Colonne supérieur"),
		Browsable(true),
		Category("TitreSuperieur"),
		DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment SAlign
		{
			get { return _SAlign; }
			set
			{
				_SAlign = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					_ListView.bPanel.Invalidate();
				}
			}
		}

		#endregion

		#region Font Titre

		private Font _SFont = System.Windows.Forms.Control.DefaultFont;
		/// <summary>
		/// Représente le champ d'affectation et de lecture de la Font de la colonne
		/// </summary>
		[
		Description("Retourne ou définit la font du titre sur la barre de Colonne supérieur"),
		Browsable(true),
		Category("TitreSuperieur")
		]
		public Font SFont
		{
			get { return _SFont; }
			set
			{
				_SFont = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					_ListView.bPanel.Invalidate();
				}
			}
		}

		#endregion

		#region TitreSuperieur

		private string _TitreSuperieur = "";

		/// <summary>
		/// Représente le champ d'affectation et de lecture du titre de la colonne du titre supérieur
		/// </summary>
		[Description("Retourne ou définit le titre sur la barre de Colonne supérieur"),
		Browsable(true),
		Category("TitreSuperieur"),
		DefaultValue("")]
		public string TitreSuperieur
		{
			get { return _TitreSuperieur; }
			set { _TitreSuperieur = value; }
		}

		#endregion

		#region VideSiDouble

		/// <summary>
		/// Permet de savoir si il faut afficher la donnée si elle est similaire à la donnée précédente 
		///  -> <c>true</c> = Vide les lignes cella est semblable aux données de la ligne précédente <c>false</c>=Affiche les données toujours
		/// </summary>
		internal bool _VideSiDouble = false;

		/// <summary>
		/// Représente le champ d'affectation du test si il faut afficher la donnée si elle est similaire à la donnée précédente 
		/// </summary>
		[Description("Retourne ou définit les lignes n'affiche pas la même chose deux fois de suite"),
		Browsable(true),
		Category("Colonne"),
		DefaultValue(false)]
		public bool VideSiDouble
		{
			get { return _VideSiDouble; }
			set { _VideSiDouble = value; }
		}

		#endregion

		#region AutoTotal

		/// <summary>
		/// Représente le champ d'affectation du test si il faut totalisé automatiquement la colonne
		/// </summary>
		[Description("Retourne ou définit si la colonne est totalisée automatiquement"),
		Browsable(true),
		DefaultValue(false)]
		public bool AutoTotal
		{
			get { return _AutoTotal; }
			set { _AutoTotal = value; }
		}

		#endregion

		#region Control
		/// <summary>
		/// Retourne le control utilisé pour les entête de colonne
		/// </summary>
		[Browsable(false)]
		public System.Windows.Forms.Control Control
		{
			get { return ControlHeader; }
		}
		#endregion

		#region SauvWidth
		/// <summary>
		/// Retourne la largeur par défaut de la column
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int SauvWidth
		{
			get { return ControlHeader._SauvWidth; }
			set { ControlHeader._SauvWidth = value; }
		}
		#endregion

		#region AutoTrie

		private bool _AutoTrie = true;

		/// <summary>
		/// Représente le champ d'affectation et de lecture du test pour autorisé le tri pour la colonne
		/// </summary>
		[Description("Autorise le tri de la colonne"),
		Browsable(true),
		DefaultValue(true)
		]
		public bool AutoTrie
		{
			get { return _AutoTrie; }
			set { _AutoTrie = value; }
		}

		#endregion

		#region TypeSaisie
		internal int _TypeSaisie = 0;

		/// <summary>
		/// Représente le champ d'affectation et de lecture de la position dans la liste des TypeSaisies utilisé pour la colonnne
		/// </summary>
		[Description("Retourne ou définit la position du type de champ de saisie utilisé dans la liste des ControlSaisies"),
		Browsable(true),
		Category("Colonne"),
		DefaultValue(0)]
		public int TypeSaisie
		{
			get { return _TypeSaisie; }
			set { _TypeSaisie = value; }
		}

		#endregion

		#region CheckBox
		/// <summary>
		/// Représente le champ d'affectation et de lecture du test d'affichage de la checkBox sur chaque éléments de la colonne
		/// </summary>
		internal bool _CheckBox = false;

		[Description("Retourne et définit si une case à cochée apparait dans tous les éléments de la colonne"),
		Browsable(true),
		Category("Colonne"),
		DefaultValue(false)]
		public bool CheckBox
		{
			get { return _CheckBox; }
			set { _CheckBox = value; }
		}

		#endregion

		#region CheckRond
		/// <summary>
		/// Représente le champ d'affectation et de lecture qui permet de mettre des CheckBox rond ou carré
		/// </summary>
		internal bool _CheckRond = false;

		[Description("Retourne et définit si une case à cochée est rond"),
		Browsable(true),
		Category("Colonne"),
		DefaultValue(false)]
		public bool CheckRond
		{
			get { return _CheckRond; }
			set { _CheckRond = value; }
		}

		#endregion

		#region FormatChamp

		/// <summary>
		/// Représente le champ d'affectation et de lecture du type d'affichage du texte dans les lignes de la colonne
		/// </summary>
		[Description("Retourne ou définit le type d'affichage des lignes de la colonne"),
		Browsable(true),
		DefaultValue(ColumnCasing.Defaut)]
		public ColumnCasing FormatChamp
		{
			get { return _FormatChamp; }
			set { _FormatChamp = value; }
		}

		#endregion

		#region InfoToolTip
		/// <summary>
		/// Représente le champ d'affectation et de lecture du de la bulle d'Info sur l'entête de la colonne
		/// </summary>
		[Description("Retourne ou définit le ToolTip de la colonnne"),
		Category("Entête"),
		Browsable(true),
		DefaultValue("")
		]
		public string InfoToolTip
		{
			get
			{
				return ControlHeader.InfoToolTip;
			}
			set
			{
				ControlHeader.InfoToolTip = value;
				// The header control is repainted, not the list body, because the tooltip belongs
				// to the header.
				if (_ListView != null && _ListView._ImediateModification)
				{
					ControlHeader.Invalidate();
				}
			}
		}

		protected internal string IInfoToolTip
		{
			get
			{
				return ControlHeader._IInfoToolTip;
			}
			set
			{
				ControlHeader._IInfoToolTip = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					ControlHeader.Invalidate();
				}
			}
		}

		#endregion

		#region ColorFix
		public object Tag;
		/// <summary>
		/// Représente le champ d'affectation et de lecture qui permet de dire qu'il faut utilisé les couleur du control fixe donné par l'utilisateur
		/// </summary>
		internal bool _ColorFix = false;

		/// <summary>
		/// représente le champ d'affectation du test de dire qu'il faut utilisé les couleur du control fixe donné par l'utilisateur
		/// </summary>
		[Description("Retourne ou définit si la colonne doit tenir compte des couleurs de thème"),
		Category("Colonne"),
		Browsable(true),
		DefaultValue(false)]
		public bool ColorFix
		{
			get { return _ColorFix; }
			set { _ColorFix = value; }
		}
		#endregion

		#region ColonneEdit
		private bool _ColonneEdit = false;
		/// <summary>
		/// Représente le champ d'affectation du test qui affiche le Control dans la colonne
		/// </summary>
		[Description("Retourne ou définit si on peut saisie des données dans cette colonne"),
		Category("Colonne"),
		Browsable(true),
		DefaultValue(false)
		]
		public bool ColonneEdit
		{
			// A hidden or zero-width column is never reported as editable, whatever _ColonneEdit
			// holds.
			get
			{
				if (IsCacher())
					return false;
				return _ColonneEdit;
			}
			set
			{
				_ColonneEdit = value;
			}
		}
		#endregion

		#region ReturnLigneCol
		/// <summary>
		/// Représente la variable d'utilisation qui permet de retourner les lignes à la ligne si le niveau de débodement est atteint
		/// </summary>
		internal bool _ReturnLigneCol = false;

		/// <summary>
		/// Représente le champ d'affectation et et de lecture du test qui retourne les lignes à la ligne si le niveau de débodement est atteint
		/// </summary>
		[Description("Retourne ou définit si le texte dans les lignes de la colonnne doivent retourner à la ligne en cas de débordement"),
		Category("Colonne"),
		Browsable(true),
		DefaultValue(false)
		]
		public bool ReturnLigneCol
		{
			get { return _ReturnLigneCol; }
			set
			{
				_ReturnLigneCol = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					_ListView.bPanel.Invalidate();
				}
			}
		}
		#endregion

		#region ColFont
		/// <summary>
		/// Variable d'utilisation stockant la font d'affichage des lignes de la colonne
		/// </summary>
		internal System.Drawing.Font _ColFont = System.Windows.Forms.Control.DefaultFont;
		/// <summary>
		/// Représente le champ d'affectation et de lecture de la font d'affichage des lignes de la colonne
		/// </summary>
		[Description("Retourne et définit la this._Font d'affichage des lignes dans la colonne"),
		Browsable(true),
		Category("Colonne")
		]
		public System.Drawing.Font ColFont
		{
			get { return _ColFont; }
			set
			{
				_ColFont = value;
				if (_ListView != null)
				{
					// Row height depends on the column fonts, so it is recalculated even when
					// immediate repainting is off.
					_ListView._CalTailleLigne();
					if (_ListView._ImediateModification)
					{
						_ListView.bPanel.Invalidate();
					}
				}
			}
		}
		#endregion

		#region ColForeColor
		/// <summary>
		/// Variable d'utilisation de la couleur d'affichage du texte des lignes de la colonne
		/// </summary>
		internal Color _ColForeColor = Color.Black;
		/// <summary>
		/// Représente le champ d'affectation et de lecture de la couleur d'affichage du texte des lignes de la colonne
		/// </summary>
		[Description("Retourne et définit la couleur d'écriture des lignes dans la colonne"),
		Browsable(true),
		Category("Colonne"),
		DefaultValue(0)
		]
		public System.Drawing.Color ColForeColor
		{
			get { return _ColForeColor; }
			set
			{
				_ColForeColor = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					_ListView.bPanel.Invalidate();
				}
			}
		}
		#endregion

		#region CheckAlign
		internal ContentAlignment _CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
		/// <summary>
		/// Représente le champ d'affectation et de lecture de l'alignement de la case à cocher dans les lignes de la colonne
		/// </summary>
		[Description("Retourne ou définit l'alignement de la checkbox dans les lignes des la colonne"),
		Browsable(true),
		Category("Colonne"),
		DefaultValue(System.Drawing.ContentAlignment.MiddleLeft)
		]
		public ContentAlignment CheckAlign
		{
			get
			{
				return _CheckAlign;
			}
			set
			{
				_CheckAlign = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					_ListView.bPanel.Invalidate();
				}
			}
		}
		#endregion

		#region ColAlign
		internal ContentAlignment _ColAlign = System.Drawing.ContentAlignment.MiddleLeft;
		/// <summary>
		/// Représente le champ d'affectation et de lecture de l'alignement du texte dans les lignes de la colonne
		/// </summary>
		[Description("Retourne ou définit l'aligement du texte dans les lignes de la colonne"),
		Browsable(true),
		Category("Colonne"),
		DefaultValue(System.Drawing.ContentAlignment.MiddleLeft)
		]
		public ContentAlignment ColAlign
		{
			get
			{
				return _ColAlign;
			}
			set
			{
				_ColAlign = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					_ListView.bPanel.Invalidate();
				}
			}
		}
		#endregion

		#region ListView
		/// <summary>
		/// Variable d'utilisation contenant l'object à laquelle la colonne est reliée
		/// </summary>
		internal BListView _ListView = null;

		[Description("Retourne ou définit les liens avec le control liste"),
		Category("Lien"),
		Browsable(true),
		DefaultValue(null)
		]
		public BListView ListView
		{
			get
			{
				return _ListView;
			}
			set
			{
				_ListView = value;
			}
		}
		#endregion

		#region MargeColumn
		/// <summary>
		/// Représente le champ d'affectation et de lecture de la marge à appliqué au texte de la colonne pour laisser de la place un object(Voir Calcul)
		/// </summary>
		[Description("Retourne ou définit la marge à appliqué au texte de la colonne pour laisser de la place un object(Voir Calcul)"),
		Category("Entête"),
		Browsable(true)
		]
		public System.Drawing.Rectangle MargeColumn
		{
			get
			{
				return ControlHeader.MargeColumn;
			}
			set
			{
				ControlHeader.MargeColumn = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					ControlHeader.Invalidate();
				}
			}
		}
		#endregion

		#region ReturnLigne
		/// <summary>
		/// Représente le champ d'affectation et de lecture du test pour affiché le texte sur plusieur ligne si le niveau de débordement est atteint
		/// </summary>
		[Description("Retourne ou définit si le texte de la colonne retourne à la ligne"),
		Category("Entête"),
		Browsable(true),
		DefaultValue(false)]
		public bool ReturnLigne
		{
			get
			{
				return ControlHeader.ReturnLigne;
			}
			set
			{
				ControlHeader.ReturnLigne = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					ControlHeader.Invalidate();
				}
			}
		}
		#endregion

		#region Text
		/// <summary>
		/// Représente le champ d'affectation et de lecture du libelle de la colonne
		/// </summary>
		[Description("Retourne ou définit les libellés de la colonne"),
		Category("Entête"),
		Browsable(true),
		DefaultValue("")]
		public string Text
		{
			get
			{
				return ControlHeader.Text;
			}
			set
			{
				ControlHeader.Text = value;
				if (_ListView != null && _ListView._ImediateModification)
				{
					ControlHeader.Invalidate();
				}
			}
		}
		#endregion

		#region Width
		/// <summary>
		/// Représente le champ d'affectation et de lecture du largeur par défaut de la colonne
		/// </summary>
		[Description("Retourne ou définit la largeur de la colonne"),
		Category("Entête"),
		Browsable(true),
		DefaultValue(30)]
		public int Width
		{
			get
			{
				return ControlHeader.Width;
			}
			set
			{
				// Setting the same width does nothing, so there is no header recalculation and no
				// repaint.
				if (ControlHeader.Width != value)
				{
					// A column forced hidden always stays at width 0, whatever width is asked for.
					// Montrer calls this setter with SauvWidth, and still gets 0.
					if (_NonVisible)
					{
						ControlHeader.Width = 0;
					}
					else
					{
						ControlHeader.Width = value;
					}
					if (_ListView != null)
					{
						// The header positions are recalculated from the current horizontal scroll
						// offset, so the columns after this one move along with the width change.
						_ListView._CalculPosHeader(-_ListView.bhScrollBar.Value);
					}
					if (_ListView != null && _ListView._ImediateModification)
					{
						ControlHeader.Invalidate();
					}
				}
			}
		}
		#endregion

		#region TextAlign
		/// <summary>
		/// Représente le champ d'affectation et de lecture de l'alignement du texte de la colonne
		/// </summary>
		[Description("Alignement du test"),
		Category("Entête"),
		Browsable(true),
		DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment TextAlign
		{
			get
			{
				return ControlHeader.TextAlign;
			}
			set
			{
				// Unlike most setters, this one repaints whether or not the list applies changes
				// immediately.
				ControlHeader.TextAlign = value;
				ControlHeader.Invalidate();
			}
		}
		#endregion

		#region ImageAlign
		/// <summary>
		/// Représente le champ d'affectation et de lecture de l'alignement de l'image
		/// </summary>
		[Description("Alignement de l'image"),
		Category("Entête"),
		Browsable(true),
		DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment ImageAlign
		{
			get
			{
				return ControlHeader.ImageAlign;
			}
			set
			{
				ControlHeader.ImageAlign = value;
				ControlHeader.Invalidate();
			}
		}
		#endregion

		#region IconPackImg
		/// <summary>
		/// Représente le champ d'affectation et de lecture de l'image en direct de la colonne
		/// </summary>
		[Description("Image puisée dans l'IconPack"),
		Category("Entête"),
		Browsable(true),
		DefaultValue("")]
		public string IconPackImg
		{
			get { return ControlHeader.IconPackImg; }
			set { ControlHeader.IconPackImg = value; ControlHeader.Invalidate(); }
		}
		#endregion

		#region PosIndex
		/// <summary>
		/// Représente le champ d'affectation et de lecture de l'this._Index de la colonne dans l'objet liste
		/// </summary>
		internal int _PosIndex = -1;

		/// <summary>
		/// Représente le champ d'affectation et de lecture de la position final de la colonne dans l'objet liste
		/// </summary>
		[Description("Retourne ou définit la postion de la colonne dans la liste"),
		Browsable(false),
		Category("Entête"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int PosIndex
		{
			get { return _PosIndex; }
			set
			{
				// Nothing happens when the position is unchanged, so no columns are renumbered.
				if (_PosIndex == value)
					return;
				if (_ListView != null)
				{
					// The columns are sorted into display order first, so that j in the loop below
					// walks display positions.
					ListColumnHeader.TrieDansLOdreDAffichage _OrdreAffichageTrie = new ListColumnHeader.TrieDansLOdreDAffichage();
					_ListView._Columns.Sort(_OrdreAffichageTrie);

					// A column with no position yet (-1), or a target at or beyond the column
					// count, takes the new value at once. It then matches no other column, so
					// every other column is simply renumbered 0, 1, 2 and so on.
					if (value >= _ListView._Columns.Count || _PosIndex == -1)
						_PosIndex = value;

					// i is the next position to hand out. The moved column keeps its old _PosIndex
					// during the loop, which is how it is skipped.
					int i = 0; //position dans l'affichage
					for (int j = 0; j < _ListView._Columns.Count; j++)	// position dans l'enregistrement
					{
						// Moving left, slot "value" is left free for this column by stepping i
						// before the column at j is renumbered. For example, moving from 3 to 1
						// with four columns gives the others 0, 2, 3, and this column becomes 1.
						if (j == value && _PosIndex > value)
							i++;

						// Every column except the moved one is renumbered. This assumes no other
						// column shares the moved column's old position.
						if (_ListView._Columns[j]._PosIndex != _PosIndex)
							_ListView._Columns[j]._PosIndex = i++;

						// Moving right, slot "value" is left free after the column at j is
						// renumbered. For example, moving from 1 to 3 gives the others 0, 1, 2,
						// and this column becomes 3.
						if (j == value && _PosIndex < value)
							i++;
					}

					// The new position is assigned only after renumbering, because the loop relies
					// on the old value to recognise this column.
					_PosIndex = value;
					// The list is sorted again so _Columns ends up in the new display order.
					_ListView._Columns.Sort(_OrdreAffichageTrie);
				}
				else
				{
					// With no list attached, there are no other columns to renumber.
					_PosIndex = value;
				}
			}
		}

		#endregion

		#region Index
		internal int _Index;
		/// <summary>
		/// Représente le champ de lecture de l'this._Index de départ sous la forme <c>Listes.GestionColumn</c>
		/// </summary>
		[Description("Retourne l'this._Index de départ"),
		Browsable(true),
		Category("Entête"),
		DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
		public int Index
		{
			get
			{
				return _Index;
			}
		}
		#endregion

		#region ImageIndex
		/// <summary>
		/// Représente le champ d'affectation et de lecture de l'this._Index de l'image utilisé dans l'entête de la colonne
		/// </summary>
		[Description("Retourne ou définit l'index dans la liste des images"),
		Category("Entête"),
		Browsable(true),
		DefaultValue(-1)]
		public int ImageIndex
		{
			get
			{
				return ControlHeader.ImageIndex;
			}
			set
			{
				ControlHeader.ImageIndex = value;
				ControlHeader.Invalidate();
			}
		}
		#endregion

		#region Font
		/// <summary>
		/// Représente le champ d'affectation et de lecture de la this._Font de la colonne
		/// </summary>
		[Description("Retourne ou définit la this._Font de la colonne"),
		Category("Entête"),
		Browsable(true)
		]
		public Font Font
		{
			get
			{
				return ControlHeader.Font;
			}
			set
			{
				ControlHeader.Font = value;
				ControlHeader.Invalidate();
			}
		}
		#endregion

		#region ForeColor
		/// <summary>
		/// Représente le champ d'affectation et de lecture de la couleur de l'écriture de la colonne
		/// </summary>
		[Description("Retourne ou définit la couleur d'écriture de la colonne"),
		Category("Entête"),
		Browsable(true)
		]
		public Color ForeColor
		{
			get
			{
				return ControlHeader.ForeColor;
			}
			set
			{
				ControlHeader.ForeColor = value;
				ControlHeader.Invalidate();
			}
		}
		#endregion

		#region Image
		/// <summary>
		/// Représente le champ d'affectation et de lecture de l'image en direct de la colonne
		/// </summary>
		[Description("Image en direct"),
		Category("Entête"),
		Browsable(true),
		DefaultValue(null)]
		public Image Image
		{
			get { return ControlHeader.Image; }
			set { ControlHeader.Image = value; ControlHeader.Invalidate(); }
		}
		#endregion

		public object ContextData;
		public ProcedureFormatage.PTransform procStyle;
		internal BenColumnHeader ControlHeader;

		public BColumnHeader()
		{
			// The header control is created in the constructor, so ControlHeader is never null for
			// the properties that pass through to it.
			ControlHeader = new BenColumnHeader();
			// This matches the DefaultValue(30) declared on Width.
			ControlHeader.Width = 30;
		}

		public void OnModificationComportement()
		{
			// The event is not raised once the header control has been disposed.
			if (ControlHeader != null && !ControlHeader.IsDisposed)
			{
				if (Comportement != null)
				{
					Comportement(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The control is placed on the header and brought to the front so the header's own drawing
		/// does not cover it.
		/// </summary>
		public void AddControl(System.Windows.Forms.Control Control)
		{
			ControlHeader.Controls.Add(Control);
			Control.BringToFront();
		}

		/// <summary>
		/// This shows the column again at its saved width, unless the column is forced hidden, in
		/// which case it is re-hidden. Either way the list is told the visibility has changed.
		/// </summary>
		public void Montrer()
		{
			if (!_NonVisible)
			{
				Width = SauvWidth;
			}
			else
			{
				Cacher();
			}
			if (_ListView != null)
			{
				_ListView.OnEvVisibleColonne();
			}
		}

		public void Cacher()
		{
			// Zero width is what IsCacher treats as hidden, even when NonVisible is false.
			Width = 0;
			if (_ListView != null)
			{
				_ListView.OnEvVisibleColonne();
			}
		}

		/// <summary>
		/// A column is hidden either when it is forced hidden or when its width is 0.
		/// </summary>
		public bool IsCacher()
		{
			if (_NonVisible)
			{
				return true;
			}
			return Width == 0;
		}

		/// <summary>
		/// The column is shown: neither forced hidden nor at width 0.
		/// </summary>
		public bool IsMontrer()
		{
			return !IsCacher();
		}

		public bool IsVisible()
		{
			return IsMontrer();
		}

		private TypeResizeColonne _TypeTaille = TypeResizeColonne.Normal;

		[Description("Retourne ou définit le comportement de la colonne au redimensionnement automatique"),
		Browsable(true),
		Category("Visible"),
		DefaultValue(TypeResizeColonne.Normal)
		]
		public TypeResizeColonne TypeTaille
		{
			get { return _TypeTaille; }
			set { _TypeTaille = value; }
		}

		public bool IsColumn()
		{
			// A header flagged _BoisMort does not count as a real column.
			return !(ControlHeader._BoisMort);
		}

		public bool GetColonneEdit(int Ligne)
		{
			if (_ListView != null)
			{
				// If the list has no entry box enabled, no column is editable.
				if (!_ListView.SaisieBox)
					return false;

				// Subscribers may refuse editing for this particular row by clearing e.Valide.
				// They are asked only when the column is editable at all.
				if (ColonneEdit && (_EvColonneEdit != null))
				{
					// The entry control is looked up with _TypeSaisie, so that value must be a
					// valid index into ListView.ControlSaisies.
					EventArgsEdit e = new EventArgsEdit(EventArgsEdit.SensValidation.Aucun, PosIndex, Ligne, ListView.ControlSaisies[_TypeSaisie], this);

					_EvColonneEdit(this, e);
					if (!e.Valide)
						return false;
				}

				return ColonneEdit;
			}
			return false;
		}

		private bool _NonVisible;
		private int sauvw;

		public void PerformClick()
		{
			if (ControlHeader != null)
			{
				ControlHeader.PerformClick();
			}
		}
	}
}
