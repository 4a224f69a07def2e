/*
 * Provides a colour picker dialog with three tabs: eight editable custom swatches, a sorted list
 * of the KnownColor entries that Enum.GetValues yields after Transparent, and a list of the
 * entries before it. The constructor fills the first list and hooks the swatch panels, and
 * addsystemliste fills the second list again whenever system colours change. When OK is pressed,
 * the active tab decides where the colour comes from. SetSelectedColor then applies the
 * transparency spinner and stores the result in ColorSelect. The custom swatch colours go to the
 * current user's settings as XML in the form's save event and are read back in its load event.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using TemplateObjet;
using Parametre;
using ObnoTor;
using Listes;
using System.Collections;
using VegaControl;
using LoadResources;

namespace AvTextBox
{
	/// <summary>
	/// Description résumée de SelecteCouleur.
	/// </summary>
	public class SelecteCouleur : ObnoTor.VForm
	{
		/// <summary>
		/// Result for the caller, written only by SetSelectedColor. It keeps its previous value,
		/// default(Color) on a new form, when the dialog is cancelled or OK finds nothing selected.
		/// </summary>
		public Color ColorSelect;
		private VegaControl.VButton vAnnuler;
		private VegaControl.VButton vOk;
		private VegaControl.VTabControl vTabControl1;
		private VegaControl.VTabPage vTabPage1;
		private VegaControl.VTabPage vTabPage2;
		private VegaControl.VTabPage vTabPage3;
		private Listes.BListView bListCouleurDef;
		private Listes.BColumnHeader bColumnHeader1;
		private Listes.BColumnHeader bColumnHeader2;
		private Listes.BListView bListCouleurOS;
		private AvTextBox.AvCouleurs avCouleurs1;
		private AvTextBox.AvCouleurs avCouleurs2;
		private AvTextBox.AvCouleurs avCouleurs3;
		private AvTextBox.AvCouleurs avCouleurs4;
		private AvTextBox.AvCouleurs avCouleurs5;
		private AvTextBox.AvCouleurs avCouleurs6;
		private AvTextBox.AvCouleurs avCouleurs7;
		private AvTextBox.AvCouleurs avCouleurs8;
		/// <summary>
		/// Swatch last entered or double-clicked on the custom tab. It stays null until a swatch
		/// panel gets focus, and until then OK does nothing on that tab.
		/// </summary>
		private AvTextBox.AvCouleurs avCouleurSelect;
		private VegaControl.VLabel vLabel1;
		private VegaControl.VNumericUpDown vNumericUpDown1;
		private VegaControl.VLabel vLabel2;

		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelecteCouleur()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Form
			//
			InitializeComponent();

			// BeginUpdate is paired with EndUpdate in the finally block, so the list is released
			// even if building a swatch, translating a name or sorting throws.
			this.bListCouleurDef.BeginUpdate();
			try
			{
				// False until Transparent is met. Only values after it are listed and Transparent
				// itself is skipped. addsystemliste takes the values before it, so the two lists
				// share no entry.
				Boolean ok=false;
				foreach (int i in Enum.GetValues(typeof(KnownColor)))
				{
					KnownColor _c=(KnownColor)i;
					if (_c==KnownColor.Transparent)
					{
						ok=true;
					}
					else if (ok)
					{

						BStyle st;
						Graphics g;

						st=new BStyle();

						// Each row gets its own 20x20 swatch, cleared to the colour and outlined
						// in black. The rectangle uses Width-1 and Height-1 (19) because a 1-pixel
						// pen drawn at 20 would fall outside the 0..19 pixel range.
						Bitmap bi=new Bitmap(20,20);
						g=Graphics.FromImage(bi);
						try
						{
							g.Clear(Color.FromKnownColor(_c));
							g.DrawRectangle(new Pen(Color.Black),0,0,bi.Width-1,bi.Height-1);
						}
						finally
						{
							g.Dispose();
						}

						// The bitmap becomes the style's image and the style is appended to
						// StyleCase before the item is built, so StyleCase.Count-1 below is its
						// index.
						st.Image=bi;
						this.bListCouleurDef.StyleCase.Add(st);

						BListViewItem I;

						I=new BListViewItem();
						I.data=new BListViewModule[2];
										
						I.data[0].Text=ConvertLangueCouleur(_c.ToString());
						// Apparence ties column 0 to the swatch style just added, so each row
						// shows its own colour next to its translated name.
						I.data[0].Apparence=this.bListCouleurDef.StyleCase.Count-1;
						
						// Column 1 stores the enum's integer value as text. vOk_Click parses it
						// back, so the lookup still works after sorting and does not depend on the
						// translated name.
						I.data[1].Text=i.ToString();
						
						this.bListCouleurDef.Items.Add(I);
					}
				}
				// The sort runs once after all rows are added and still inside the update block.
				// Row positions no longer follow enum order after this.
				this.bListCouleurDef.Items.Sort(new ColorSorter());

			}
			finally
			{
				this.bListCouleurDef.EndUpdate();
			}

			// Only the direct children of the custom tab that are AvCouleurs get hooked. Both
			// handlers treat the sender's Parent as the swatch, so this assumes vPanel sits
			// directly inside its AvCouleurs.
			foreach(Control ctl in this.vTabPage1.Controls)
			{
				if (ctl is AvTextBox.AvCouleurs)
				{
					((AvTextBox.AvCouleurs)(ctl)).vPanel.DoubleClick+=new EventHandler(vPanel_DoubleClick);
					((AvTextBox.AvCouleurs)(ctl)).vPanel.Enter+=new EventHandler(vPanel_Enter);
				}
			}

			// The OS list is filled here once, and SelecteCouleur_SystemColorsChanged fills it
			// again later.
			addsystemliste();

		}

		/// <summary>
		/// The parameter named Color hides the type name inside this method, which is why the call
		/// below spells out System.Drawing.Color.FromArgb.
		/// </summary>
		protected void SetSelectedColor(Color Color)
		{
			// A value of 0 keeps the picked colour's own alpha. Any other value replaces the alpha
			// with (100-Value)*255/100, truncated by the int cast. For example, 50 gives 127, 100
			// gives 0 and 1 gives 252.
			if (vNumericUpDown1.Value>0)
			{
				// FromArgb(int, Color) keeps the red, green and blue of the picked colour and
				// replaces only alpha. The spinner's 0..100 range keeps the computed alpha within
				// 0..255.
				ColorSelect=System.Drawing.Color.FromArgb((int)(((decimal)100.0-vNumericUpDown1.Value)*(decimal)255.0/(decimal)100.0),Color);
			}
			else
			{
				ColorSelect=Color;
			}
		}

		/// <summary>
		/// Rebuilds the OS list from scratch. Items.Clear comes first so that running again after a
		/// system colour change does not add a second copy of every row.
		/// </summary>
		private void addsystemliste()
		{

			this.bListCouleurOS.BeginUpdate();
			try
			{
				this.bListCouleurOS.Items.Clear();

				foreach (int i in Enum.GetValues(typeof(KnownColor)))
				{
					KnownColor _c=(KnownColor)i;
							
					// The loop stops at Transparent, so only entries that GetValues yields before
					// it are listed. If Transparent were never met, the loop would simply run to
					// the end.
					if (_c==KnownColor.Transparent)
					{
						// Returning from inside try still runs the finally block, so EndUpdate is
						// called on this path too.
						return;
					}
					else
					{
						BStyle st;
						Graphics g;

						st=new BStyle();

						// Uses the same 20x20 outlined swatch and the same two-column layout as
						// the constructor's list, so vOk_Click can read both lists the same way.
						Bitmap bi=new Bitmap(20,20);
						g=Graphics.FromImage(bi);
						try
						{
							// FromKnownColor resolves a system colour at the moment of the call.
							// That is why the swatches are redrawn when the system colours change.
							g.Clear(Color.FromKnownColor(_c));
							g.DrawRectangle(new Pen(Color.Black),0,0,bi.Width-1,bi.Height-1);
						}
						finally
						{
							g.Dispose();
						}

						st.Image=bi;
						this.bListCouleurOS.StyleCase.Add(st);

						BListViewItem I;

						I=new BListViewItem();
						I.data=new BListViewModule[2];
										
						I.data[0].Text=ConvertLangueCouleur(_c.ToString());
						I.data[0].Apparence=this.bListCouleurOS.StyleCase.Count-1;
						
						I.data[1].Text=i.ToString();
						
						this.bListCouleurOS.Items.Add(I);
					}
				}		

			}
			finally
			{
				this.bListCouleurOS.EndUpdate();
			}
		}

		/// <summary>
		/// Maps an enum colour name to display text through LoadPack.Translate, using the French
		/// key written next to each name.
		/// </summary>
		public static String ConvertLangueCouleur(String couleur)
		{
			// Upper-casing and padding with spaces turns the name into one whole token. " BLUE "
			// can then only match the exact name Blue and never part of LightBlue or BlueViolet.
			// For example, "LightBlue" becomes " LIGHTBLUE ", which only the LIGHTBLUE line
			// replaces.
			couleur=" "+couleur.ToUpper()+" ";

			#region convert Couleur
			// string.Replace is ordinal and case-sensitive. Mixed-case translated text therefore
			// does not match the upper-case keys on the lines that follow.
			couleur=couleur.Replace(" YELLOW ",LoadPack.Translate("Jaune"));
			couleur=couleur.Replace(" BLUE ",LoadPack.Translate("Blue"));
			couleur=couleur.Replace(" WHITE ",LoadPack.Translate("Blanc"));
			couleur=couleur.Replace(" GRAY ",LoadPack.Translate("Gris"));
			couleur=couleur.Replace(" ORANGE ",LoadPack.Translate("Orange"));
			couleur=couleur.Replace(" BLACK ",LoadPack.Translate("Noir"));
			couleur=couleur.Replace(" RED ",LoadPack.Translate("Rouge"));
			couleur=couleur.Replace(" GREEN ",LoadPack.Translate("Vert"));
			couleur=couleur.Replace(" VIOLET ",LoadPack.Translate("Violet"));
			couleur=couleur.Replace(" SKYBLUE ",LoadPack.Translate("Bleu ciel"));
			couleur=couleur.Replace(" NAVY ",LoadPack.Translate("Bleu marine"));
			couleur=couleur.Replace(" KHAKI ",LoadPack.Translate("Kaki"));
			couleur=couleur.Replace(" CYAN ",LoadPack.Translate("Cyan"));
			couleur=couleur.Replace(" FUCHSIA ",LoadPack.Translate("Fuchsia"));
			couleur=couleur.Replace(" PURPLE ",LoadPack.Translate("Pourpre"));
			couleur=couleur.Replace(" PINK ",LoadPack.Translate("Rose"));
			couleur=couleur.Replace(" TURQUOISE ",LoadPack.Translate("Turquoise"));
			couleur=couleur.Replace(" AQUA ",LoadPack.Translate("Eau"));
			couleur=couleur.Replace(" AQUAMARINE ",LoadPack.Translate("Aigue-marine"));
			couleur=couleur.Replace(" MEDIUMAQUAMARINE ",LoadPack.Translate("Aigue-marine moyen"));
			couleur=couleur.Replace(" LIGHTYELLOW ",LoadPack.Translate("Jaune clair"));
			couleur=couleur.Replace(" LIGHTGOLDENRODYELLOW ",LoadPack.Translate("Jaune paille clair"));
			couleur=couleur.Replace(" ORANGERED ",LoadPack.Translate("Rouge orangé"));
			couleur=couleur.Replace(" CADETBLUE ",LoadPack.Translate("Pérole clair"));
			couleur=couleur.Replace(" AZURE ",LoadPack.Translate("Azur"));
			couleur=couleur.Replace(" TEAL ",LoadPack.Translate("Sarcelle"));
			couleur=couleur.Replace(" LIGHTSKYBLUE ",LoadPack.Translate("Bleu ciel clair"));
			couleur=couleur.Replace(" DEEPSKYBLUE ",LoadPack.Translate("Bleu ciel profond"));
			couleur=couleur.Replace(" GAINSBORO ",LoadPack.Translate("Gainsborough"));
			couleur=couleur.Replace(" MEDIUMBLUE ",LoadPack.Translate("Bleu moyen"));
			couleur=couleur.Replace(" CORNFLOWERBLUE ",LoadPack.Translate("Bleuet"));
			couleur=couleur.Replace(" MIDNIGHTBLUE ",LoadPack.Translate("Bleu nuit"));
			couleur=couleur.Replace(" LIGHTSTEELBLUE ",LoadPack.Translate("Bleu métal clair"));
			couleur=couleur.Replace(" LIGHTBLUE ",LoadPack.Translate("Bleu clair"));
			couleur=couleur.Replace(" SLATEBLUE ",LoadPack.Translate("Bleu ardoise"));
			couleur=couleur.Replace(" MEDIUMSLATEBLUE ",LoadPack.Translate("Bleu ardoise moyen"));
			couleur=couleur.Replace(" DARKSLATEBLUE ",LoadPack.Translate("Bleu ardoise foncé"));
			couleur=couleur.Replace(" ROYALBLUE ",LoadPack.Translate("Bleu Royal"));
			couleur=couleur.Replace(" DODGERBLUE ",LoadPack.Translate("Bleuté"));
			couleur=couleur.Replace(" BISQUE ",LoadPack.Translate("Bisque"));
			couleur=couleur.Replace(" BLANCHEDALMOND ",LoadPack.Translate("Amande"));
			couleur=couleur.Replace(" ANTIQUEWHITE ",LoadPack.Translate("Blanc antique"));
			couleur=couleur.Replace(" FLORALWHITE ",LoadPack.Translate("Blanc floral"));
			couleur=couleur.Replace(" GHOSTWHITE ",LoadPack.Translate("Blanc spectral"));
			couleur=couleur.Replace(" DARKKHAKI ",LoadPack.Translate("Kaki foncé"));
			couleur=couleur.Replace(" CRIMSON ",LoadPack.Translate("Cramoisi"));
			couleur=couleur.Replace(" CHARTREUSE ",LoadPack.Translate("Vert chartreuse"));
			couleur=couleur.Replace(" LIGHTCYAN ",LoadPack.Translate("Cyan clair"));
			couleur=couleur.Replace(" DARKCYAN ",LoadPack.Translate("Cyan foncé"));
			couleur=couleur.Replace(" PLUM ",LoadPack.Translate("Prune"));
			couleur=couleur.Replace(" SEASHELL ",LoadPack.Translate("Coquillage"));
			couleur=couleur.Replace(" CORAL ",LoadPack.Translate("Corail"));
			couleur=couleur.Replace(" LIGHTCORAL ",LoadPack.Translate("Corail clair"));
			couleur=couleur.Replace(" NINTCREAM ",LoadPack.Translate("Blanc menthomé"));
			couleur=couleur.Replace(" CHOCOLATE ",LoadPack.Translate("Chocolat"));
			couleur=couleur.Replace(" GOLDENROD ",LoadPack.Translate("Jaune paille"));
			couleur=couleur.Replace(" DARKGOLDENROD ",LoadPack.Translate("Jaune paille foncé"));
			couleur=couleur.Replace(" PALEGOLDENROD ",LoadPack.Translate("Jaune paille pâle"));
			couleur=couleur.Replace(" ALICEBLUE ",LoadPack.Translate("Bleu alice"));
			couleur=couleur.Replace(" OLDLACE ",LoadPack.Translate("Vieux blanc"));
			couleur=couleur.Replace(" LEMONCHIFFON ",LoadPack.Translate("Jaune chiffoné"));
			couleur=couleur.Replace(" WHITESMOKE ",LoadPack.Translate("Blanc fumée"));
			couleur=couleur.Replace(" LIGHTGRAY ",LoadPack.Translate("Gris clair"));
			couleur=couleur.Replace(" DARKGRAY ",LoadPack.Translate("Gris foncé"));
			couleur=couleur.Replace(" LIGHTSLATEGRAY ",LoadPack.Translate("Gris ardoise clair"));
			couleur=couleur.Replace(" DARKSLATEGRAY ",LoadPack.Translate("Gris ardoise foncé"));
			couleur=couleur.Replace(" DIMGRAY ",LoadPack.Translate("Gris rabattu"));
			couleur=couleur.Replace(" FIREBRICK ",LoadPack.Translate("Rouge brique"));
			couleur=couleur.Replace(" LAVENDER ",LoadPack.Translate("Lavande"));
			couleur=couleur.Replace(" LIME ",LoadPack.Translate("Citron vert"));
			couleur=couleur.Replace(" LINEN ",LoadPack.Translate("Blanc de lin"));
			couleur=couleur.Replace(" BURLYWOOD ",LoadPack.Translate("Bois dur"));
			couleur=couleur.Replace(" DARKMAGENTA ",LoadPack.Translate("Magenta foncé"));
			couleur=couleur.Replace(" CORNSILK ",LoadPack.Translate("Jaune maïs"));
			couleur=couleur.Replace(" IVORY ",LoadPack.Translate("Ivoire"));
			couleur=couleur.Replace(" SANDYBROWN ",LoadPack.Translate("Brun sable"));
			couleur=couleur.Replace(" ROSYBROWN ",LoadPack.Translate("Bois de rose"));
			couleur=couleur.Replace(" SADDLEBROWN ",LoadPack.Translate("Cuir"));
			couleur=couleur.Replace(" PEACHPUFF ",LoadPack.Translate("Pêche passé"));
			couleur=couleur.Replace(" MOCCASIN ",LoadPack.Translate("Beige moccasin"));
			couleur=couleur.Replace(" MEDIUMVIOLETRED ",LoadPack.Translate("Rouge violacé moyen"));
			couleur=couleur.Replace(" DARKORANGE ",LoadPack.Translate("Orange foncé"));
			couleur=couleur.Replace(" SNOW ",LoadPack.Translate("Blanc neigeux"));
			couleur=couleur.Replace(" GOLD ",LoadPack.Translate("Or"));
			couleur=couleur.Replace(" ORCHID ",LoadPack.Translate("Orchidée"));
			couleur=couleur.Replace(" MEDIUMORCHID ",LoadPack.Translate("Orchidée moyen"));
			couleur=couleur.Replace(" DARKORCHID ",LoadPack.Translate("Orchidée foncé"));
			couleur=couleur.Replace(" PAPAYAWHIP ",LoadPack.Translate("Papaye délavée"));
			couleur=couleur.Replace(" PERU ",LoadPack.Translate("Pérou"));
			couleur=couleur.Replace(" SILVER ",LoadPack.Translate("Argent"));
			couleur=couleur.Replace(" INDIANRED ",LoadPack.Translate("Rouge indien"));
			couleur=couleur.Replace(" DARKRED ",LoadPack.Translate("Rouge foncé"));
			couleur=couleur.Replace(" MISTYROSE ",LoadPack.Translate("Rose voilé"));
			couleur=couleur.Replace(" HOTPINK ",LoadPack.Translate("Rose chand"));
			couleur=couleur.Replace(" LIGHTPINK ",LoadPack.Translate("Rose clair"));
			couleur=couleur.Replace(" DEEPPINK ",LoadPack.Translate("Rose profond"));
			couleur=couleur.Replace(" SALMON ",LoadPack.Translate("Saumon"));
			couleur=couleur.Replace(" LIGHTSALMON ",LoadPack.Translate("Saumon clair"));
			couleur=couleur.Replace(" DARKSALMON ",LoadPack.Translate("Saumon foncé"));
			couleur=couleur.Replace(" SIENNA ",LoadPack.Translate("Terre-de-sienne"));
			couleur=couleur.Replace(" TOMATO ",LoadPack.Translate("Rouge tomate"));
			couleur=couleur.Replace(" TAN ",LoadPack.Translate("Brun Tané"));
			couleur=couleur.Replace(" WHEAT ",LoadPack.Translate("Blé"));
			couleur=couleur.Replace(" MEDIUMTURQUOISE ",LoadPack.Translate("Turquoise moyen"));
			couleur=couleur.Replace(" DARKTURQUOISE ",LoadPack.Translate("Turquoise foncé"));
			couleur=couleur.Replace(" PALETURQUOISE ",LoadPack.Translate("Turquoise pâle"));
			couleur=couleur.Replace(" YELLOWGREEN ",LoadPack.Translate("Vert jaunâtre"));
			couleur=couleur.Replace(" FORESTGREEN ",LoadPack.Translate("Vert forêt"));
			couleur=couleur.Replace(" LAWNGREEN ",LoadPack.Translate("Vert prairie"));
			couleur=couleur.Replace(" LIGHTGREEN ",LoadPack.Translate("Vert Clair"));
			couleur=couleur.Replace(" SEAGREEN ",LoadPack.Translate("Vert océan"));
			couleur=couleur.Replace(" LIGHTSEAGREEN ",LoadPack.Translate("Vert océan clair"));
			couleur=couleur.Replace(" MEDIUMSEAGREEN ",LoadPack.Translate("Vert océan moyen"));
			couleur=couleur.Replace(" DARKSEAGREEN ",LoadPack.Translate("Vert océan foncé"));
			couleur=couleur.Replace(" DARKOLIVEGREEN ",LoadPack.Translate("Vert olive foncé"));
			couleur=couleur.Replace(" OLIVEDRAB ",LoadPack.Translate("Vert olive terne"));
			couleur=couleur.Replace(" DARKGREEN ",LoadPack.Translate("Vert foncé"));
			couleur=couleur.Replace(" PALEGREEN ",LoadPack.Translate("Vert pâle"));
			couleur=couleur.Replace(" SPRINGGREEN ",LoadPack.Translate("Vert printemps"));
			couleur=couleur.Replace(" MEDIUMSPRINGGREEN ",LoadPack.Translate("Vert printemps moyen"));
			couleur=couleur.Replace(" MEDIUMVIOLET ",LoadPack.Translate("Violet moyen"));
			couleur=couleur.Replace(" DARKVIOLET ",LoadPack.Translate("Violet foncé"));
			couleur=couleur.Replace(" PALEVIOLETRED ",LoadPack.Translate("Violet pâle"));
			couleur=couleur.Replace(" BEIGE ",LoadPack.Translate("Beige"));
			couleur=couleur.Replace(" BLUEVIOLET ",LoadPack.Translate("Bleu violacé"));
			couleur=couleur.Replace(" BROWN ",LoadPack.Translate("Brun"));
			couleur=couleur.Replace(" DARKBLUE ",LoadPack.Translate("Bleu foncé"));
			couleur=couleur.Replace(" GREENYELLOW ",LoadPack.Translate("Vert jauni"));
			couleur=couleur.Replace(" INDIGO ",LoadPack.Translate("Indigo"));
			couleur=couleur.Replace(" LAVENDERBLUSH ",LoadPack.Translate("Lavande rouge"));
			couleur=couleur.Replace(" HONEYDEW ",LoadPack.Translate("Miel rosé"));
			couleur=couleur.Replace(" MAGENTA ",LoadPack.Translate("Magenta"));
			couleur=couleur.Replace(" MAROON ",LoadPack.Translate("Rouge foncé"));
			couleur=couleur.Replace(" LIMEGREEN ",LoadPack.Translate("Chaux verte"));
			couleur=couleur.Replace(" MEDIUMPURPLE ",LoadPack.Translate("Pourpre moyen"));
			couleur=couleur.Replace(" MINTCREAM ",LoadPack.Translate("Menthe glacée"));
			couleur=couleur.Replace(" OLIVE ",LoadPack.Translate("Olive"));
			couleur=couleur.Replace(" NAVAJOWHITE ",LoadPack.Translate("Navajo blanc"));
			couleur=couleur.Replace(" POWDERBLUE ",LoadPack.Translate("Poudre bleue"));
			couleur=couleur.Replace(" SLATEGRAY ",LoadPack.Translate("Gris ardoise"));
			couleur=couleur.Replace(" STEELBLUE ",LoadPack.Translate("Bleu métal"));
			couleur=couleur.Replace(" THISTLE ",LoadPack.Translate("Thistle"));
			couleur=couleur.Replace(" TRANSPARENT ",LoadPack.Translate("Transparent"));
			couleur=couleur.Replace(" WINDOW ",LoadPack.Translate("Fenêtres"));
			couleur=couleur.Replace(" WINDOWTEXT ",LoadPack.Translate("Texte dans les fenêtres"));
			couleur=couleur.Replace(" WINDOWFRAME ",LoadPack.Translate("Contours d'une fenêtre"));
			couleur=couleur.Replace(" SCROLLBAR ",LoadPack.Translate("Barre de défilement"));
			couleur=couleur.Replace(" MENUTEXT ",LoadPack.Translate("Texte dans les menus"));
			couleur=couleur.Replace(" MENU ",LoadPack.Translate("Menus"));
			couleur=couleur.Replace(" INFOTEXT ",LoadPack.Translate("Texte dans les bulles"));
			couleur=couleur.Replace(" INFO ",LoadPack.Translate("Bulles"));
			couleur=couleur.Replace(" INACTIVECAPTIONTEXT ",LoadPack.Translate("Texte d'une fenêtre inactive"));
			couleur=couleur.Replace(" INACTIVECAPTION ",LoadPack.Translate("Fenêtre inactive"));
			couleur=couleur.Replace(" INACTIVEBORDER ",LoadPack.Translate("Bordures d'une fenêtre inactive"));
			couleur=couleur.Replace(" HOTTRACK ",LoadPack.Translate("Texte simple clic"));
			couleur=couleur.Replace(" HIGHLIGHTTEXT ",LoadPack.Translate("Texte de sélection"));
			couleur=couleur.Replace(" HIGHLIGHT ",LoadPack.Translate("Sélection"));
			couleur=couleur.Replace(" GRAYTEXT ",LoadPack.Translate("Texte désactivé"));
			couleur=couleur.Replace(" DESKTOP ",LoadPack.Translate("Bureau"));
			couleur=couleur.Replace(" ACTIVECAPTIONTEXT ",LoadPack.Translate("Texte d'une fenêtre active"));
			couleur=couleur.Replace(" ACTIVECAPTION ",LoadPack.Translate("Fenêtre active"));
			couleur=couleur.Replace(" ACTIVEBORDER ",LoadPack.Translate("Bordures d'une fenêtre active"));
			couleur=couleur.Replace(" APPWORKSPACE ",LoadPack.Translate("Espace de travail"));
			couleur=couleur.Replace(" CONTROL ",LoadPack.Translate("Objet"));
			couleur=couleur.Replace(" CONTROLTEXT ",LoadPack.Translate("Texte dans les Objects"));
			couleur=couleur.Replace(" CONTROLDARK ",LoadPack.Translate("Objet foncé"));
			couleur=couleur.Replace(" CONTROLDARKDARK ",LoadPack.Translate("Objet très foncé"));
			couleur=couleur.Replace(" CONTROLLIGHT ",LoadPack.Translate("Objet clair"));
			couleur=couleur.Replace(" CONTROLLIGHTLIGHT ",LoadPack.Translate("Objet très clair"));
			#endregion

			// A matched name comes back as its translation without padding. A name with no line
			// comes back upper-cased and still padded, so "Foo" returns " FOO ".
			return couleur;
		}

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose. The base form is
			// disposed in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.vAnnuler = new VegaControl.VButton();
			this.vOk = new VegaControl.VButton();
			this.vTabControl1 = new VegaControl.VTabControl();
			this.vTabPage2 = new VegaControl.VTabPage();
			this.bListCouleurDef = new Listes.BListView();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.vTabPage3 = new VegaControl.VTabPage();
			this.bListCouleurOS = new Listes.BListView();
			this.bColumnHeader2 = new Listes.BColumnHeader();
			this.vTabPage1 = new VegaControl.VTabPage();
			this.avCouleurs8 = new AvTextBox.AvCouleurs();
			this.avCouleurs7 = new AvTextBox.AvCouleurs();
			this.avCouleurs6 = new AvTextBox.AvCouleurs();
			this.avCouleurs5 = new AvTextBox.AvCouleurs();
			this.avCouleurs4 = new AvTextBox.AvCouleurs();
			this.avCouleurs3 = new AvTextBox.AvCouleurs();
			this.avCouleurs2 = new AvTextBox.AvCouleurs();
			this.avCouleurs1 = new AvTextBox.AvCouleurs();
			this.vLabel1 = new VegaControl.VLabel();
			this.vNumericUpDown1 = new VegaControl.VNumericUpDown();
			this.vLabel2 = new VegaControl.VLabel();
			this.vTabControl1.SuspendLayout();
			this.vTabPage2.SuspendLayout();
			this.vTabPage3.SuspendLayout();
			this.vTabPage1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vAnnuler
			// 
			this.vAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vAnnuler.IconSize = 32;
			this.vAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vAnnuler.ImageFromIconPack = "Annuler";
			this.vAnnuler.Location = new System.Drawing.Point(266, 330);
			this.vAnnuler.MultiLineLabel = true;
			this.vAnnuler.Name = "vAnnuler";
			this.vAnnuler.Size = new System.Drawing.Size(79, 24);
			this.vAnnuler.TabIndex = 5;
			this.vAnnuler.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vAnnuler, "Annule la sélection");
			this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
			// 
			// vOk
			// 
			this.vOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.vOk.IconSize = 32;
			this.vOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vOk.ImageFromIconPack = "Ok";
			this.vOk.Location = new System.Drawing.Point(184, 330);
			this.vOk.MultiLineLabel = true;
			this.vOk.Name = "vOk";
			this.vOk.Size = new System.Drawing.Size(74, 24);
			this.vOk.TabIndex = 4;
			this.vOk.Text = "&Ok";
			this.vToolTip.SetToolTip(this.vOk, "Valide la sélection");
			this.vOk.Click += new System.EventHandler(this.vOk_Click);
			// 
			// vTabControl1
			// 
			this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTabControl1.Controls.Add(this.vTabPage2);
			this.vTabControl1.Controls.Add(this.vTabPage3);
			this.vTabControl1.Controls.Add(this.vTabPage1);
			this.vTabControl1.Location = new System.Drawing.Point(8, 8);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(336, 314);
			this.vTabControl1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			// 
			// vTabPage2
			// 
			this.vTabPage2.Controls.Add(this.bListCouleurDef);
			this.vTabPage2.Location = new System.Drawing.Point(4, 22);
			this.vTabPage2.Name = "vTabPage2";
			this.vTabPage2.Size = new System.Drawing.Size(328, 288);
			this.vTabPage2.TabIndex = 1;
			this.vTabPage2.Text = "Couleurs prédéfinies";
			this.vToolTip.SetToolTip(this.vTabPage2, "");
			// 
			// bListCouleurDef
			// 
			this.bListCouleurDef.AllowDrop = true;
			this.bListCouleurDef.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.bListCouleurDef.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListCouleurDef.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListCouleurDef.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListCouleurDef.ColorGrille = System.Drawing.Color.LightGray;
			this.bListCouleurDef.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.bListCouleurDef.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListCouleurDef.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.bListCouleurDef.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListCouleurDef.Columns.AddRange(new Listes.BColumnHeader[] {
																				 this.bColumnHeader1});
			this.bListCouleurDef.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bListCouleurDef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bListCouleurDef.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListCouleurDef.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListCouleurDef.Location = new System.Drawing.Point(0, 0);
			this.bListCouleurDef.Name = "bListCouleurDef";
			this.bListCouleurDef.Size = new System.Drawing.Size(328, 288);
			this.bListCouleurDef.TabIndex = 0;
			this.bListCouleurDef.TailleHeader = 20;
			this.bListCouleurDef.Tailleligne = 30;
			this.bListCouleurDef.TailleLigneAuto = false;
			this.bListCouleurDef.Text = "bListView1";
			this.vToolTip.SetToolTip(this.bListCouleurDef, "");
			this.bListCouleurDef.TreeColumn = null;
			this.bListCouleurDef.DoubleClick += new System.EventHandler(this.bListCouleurOS_DoubleClick);
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ListView = this.bListCouleurDef;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.PosIndex = 0;
			this.bColumnHeader1.Text = "Couleur du Web";
			this.bColumnHeader1.Width = 250;
			// 
			// vTabPage3
			// 
			this.vTabPage3.Controls.Add(this.bListCouleurOS);
			this.vTabPage3.Location = new System.Drawing.Point(4, 22);
			this.vTabPage3.Name = "vTabPage3";
			this.vTabPage3.Size = new System.Drawing.Size(328, 288);
			this.vTabPage3.TabIndex = 2;
			this.vTabPage3.Text = "Couleurs système";
			this.vToolTip.SetToolTip(this.vTabPage3, "");
			// 
			// bListCouleurOS
			// 
			this.bListCouleurOS.AllowDrop = true;
			this.bListCouleurOS.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.bListCouleurOS.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListCouleurOS.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListCouleurOS.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListCouleurOS.ColorGrille = System.Drawing.Color.LightGray;
			this.bListCouleurOS.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.bListCouleurOS.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListCouleurOS.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.bListCouleurOS.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListCouleurOS.Columns.AddRange(new Listes.BColumnHeader[] {
																				this.bColumnHeader2});
			this.bListCouleurOS.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bListCouleurOS.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListCouleurOS.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListCouleurOS.Location = new System.Drawing.Point(0, 0);
			this.bListCouleurOS.Name = "bListCouleurOS";
			this.bListCouleurOS.Size = new System.Drawing.Size(328, 288);
			this.bListCouleurOS.TabIndex = 0;
			this.bListCouleurOS.TailleHeader = 20;
			this.bListCouleurOS.Tailleligne = 30;
			this.bListCouleurOS.TailleLigneAuto = false;
			this.bListCouleurOS.Text = "bListView1";
			this.vToolTip.SetToolTip(this.bListCouleurOS, "");
			this.bListCouleurOS.TreeColumn = null;
			this.bListCouleurOS.DoubleClick += new System.EventHandler(this.bListCouleurOS_DoubleClick);
			// 
			// bColumnHeader2
			// 
			this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader2.IconPackImg = null;
			this.bColumnHeader2.ListView = this.bListCouleurOS;
			this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader2.PosIndex = 0;
			this.bColumnHeader2.Text = "Couleur de l\'OS";
			this.bColumnHeader2.Width = 239;
			// 
			// vTabPage1
			// 
			this.vTabPage1.BackColor = System.Drawing.SystemColors.Control;
			this.vTabPage1.Controls.Add(this.avCouleurs8);
			this.vTabPage1.Controls.Add(this.avCouleurs7);
			this.vTabPage1.Controls.Add(this.avCouleurs6);
			this.vTabPage1.Controls.Add(this.avCouleurs5);
			this.vTabPage1.Controls.Add(this.avCouleurs4);
			this.vTabPage1.Controls.Add(this.avCouleurs3);
			this.vTabPage1.Controls.Add(this.avCouleurs2);
			this.vTabPage1.Controls.Add(this.avCouleurs1);
			this.vTabPage1.Location = new System.Drawing.Point(4, 22);
			this.vTabPage1.Name = "vTabPage1";
			this.vTabPage1.Size = new System.Drawing.Size(328, 288);
			this.vTabPage1.TabIndex = 0;
			this.vTabPage1.Text = "Couleurs personnalisées";
			this.vToolTip.SetToolTip(this.vTabPage1, "");
			// 
			// avCouleurs8
			// 
			this.avCouleurs8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avCouleurs8.BackColor = System.Drawing.SystemColors.Control;
			this.avCouleurs8.Color = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(255)));
			this.avCouleurs8.DefaultColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(255)));
			this.avCouleurs8.FenetreWindow = true;
			this.avCouleurs8.Location = new System.Drawing.Point(8, 272);
			this.avCouleurs8.Name = "avCouleurs8";
			this.avCouleurs8.Size = new System.Drawing.Size(313, 25);
			this.avCouleurs8.TabIndex = 7;
			this.vToolTip.SetToolTip(this.avCouleurs8, "");
			// 
			// avCouleurs7
			// 
			this.avCouleurs7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avCouleurs7.BackColor = System.Drawing.SystemColors.Control;
			this.avCouleurs7.Color = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(255)));
			this.avCouleurs7.DefaultColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(255)));
			this.avCouleurs7.FenetreWindow = true;
			this.avCouleurs7.Location = new System.Drawing.Point(8, 234);
			this.avCouleurs7.Name = "avCouleurs7";
			this.avCouleurs7.Size = new System.Drawing.Size(313, 25);
			this.avCouleurs7.TabIndex = 6;
			this.vToolTip.SetToolTip(this.avCouleurs7, "");
			// 
			// avCouleurs6
			// 
			this.avCouleurs6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avCouleurs6.BackColor = System.Drawing.SystemColors.Control;
			this.avCouleurs6.Color = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.avCouleurs6.DefaultColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.avCouleurs6.FenetreWindow = true;
			this.avCouleurs6.Location = new System.Drawing.Point(8, 196);
			this.avCouleurs6.Name = "avCouleurs6";
			this.avCouleurs6.Size = new System.Drawing.Size(313, 25);
			this.avCouleurs6.TabIndex = 5;
			this.vToolTip.SetToolTip(this.avCouleurs6, "");
			// 
			// avCouleurs5
			// 
			this.avCouleurs5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avCouleurs5.BackColor = System.Drawing.SystemColors.Control;
			this.avCouleurs5.Color = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(255)), ((System.Byte)(128)));
			this.avCouleurs5.DefaultColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(255)), ((System.Byte)(128)));
			this.avCouleurs5.FenetreWindow = true;
			this.avCouleurs5.Location = new System.Drawing.Point(8, 158);
			this.avCouleurs5.Name = "avCouleurs5";
			this.avCouleurs5.Size = new System.Drawing.Size(313, 25);
			this.avCouleurs5.TabIndex = 4;
			this.vToolTip.SetToolTip(this.avCouleurs5, "");
			// 
			// avCouleurs4
			// 
			this.avCouleurs4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avCouleurs4.BackColor = System.Drawing.SystemColors.Control;
			this.avCouleurs4.Color = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
			this.avCouleurs4.DefaultColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
			this.avCouleurs4.FenetreWindow = true;
			this.avCouleurs4.Location = new System.Drawing.Point(8, 120);
			this.avCouleurs4.Name = "avCouleurs4";
			this.avCouleurs4.Size = new System.Drawing.Size(313, 25);
			this.avCouleurs4.TabIndex = 3;
			this.vToolTip.SetToolTip(this.avCouleurs4, "");
			// 
			// avCouleurs3
			// 
			this.avCouleurs3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avCouleurs3.BackColor = System.Drawing.SystemColors.Control;
			this.avCouleurs3.Color = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.avCouleurs3.DefaultColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.avCouleurs3.FenetreWindow = true;
			this.avCouleurs3.Location = new System.Drawing.Point(8, 82);
			this.avCouleurs3.Name = "avCouleurs3";
			this.avCouleurs3.Size = new System.Drawing.Size(313, 25);
			this.avCouleurs3.TabIndex = 2;
			this.vToolTip.SetToolTip(this.avCouleurs3, "");
			// 
			// avCouleurs2
			// 
			this.avCouleurs2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avCouleurs2.BackColor = System.Drawing.SystemColors.Control;
			this.avCouleurs2.Color = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(128)));
			this.avCouleurs2.DefaultColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(128)));
			this.avCouleurs2.FenetreWindow = true;
			this.avCouleurs2.Location = new System.Drawing.Point(8, 44);
			this.avCouleurs2.Name = "avCouleurs2";
			this.avCouleurs2.Size = new System.Drawing.Size(313, 25);
			this.avCouleurs2.TabIndex = 1;
			this.vToolTip.SetToolTip(this.avCouleurs2, "");
			// 
			// avCouleurs1
			// 
			this.avCouleurs1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avCouleurs1.BackColor = System.Drawing.SystemColors.Control;
			this.avCouleurs1.Color = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.avCouleurs1.DefaultColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.avCouleurs1.FenetreWindow = true;
			this.avCouleurs1.Location = new System.Drawing.Point(8, 6);
			this.avCouleurs1.Name = "avCouleurs1";
			this.avCouleurs1.Size = new System.Drawing.Size(313, 25);
			this.avCouleurs1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.avCouleurs1, "");
			// 
			// vLabel1
			// 
			this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabel1.AutoSize = true;
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(9, 336);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(79, 13);
			this.vLabel1.TabIndex = 1;
			this.vLabel1.Text = "Transparence :";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// vNumericUpDown1
			// 
			this.vNumericUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDown1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDown1.Increment = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  0});
			this.vNumericUpDown1.Location = new System.Drawing.Point(94, 333);
			this.vNumericUpDown1.Maximum = new System.Decimal(new int[] {
																			100,
																			0,
																			0,
																			0});
			this.vNumericUpDown1.Minimum = new System.Decimal(new int[] {
																			0,
																			0,
																			0,
																			0});
			this.vNumericUpDown1.Name = "vNumericUpDown1";
			this.vNumericUpDown1.SelectionLength = 0;
			this.vNumericUpDown1.SelectionStart = 0;
			this.vNumericUpDown1.Size = new System.Drawing.Size(53, 21);
			this.vNumericUpDown1.TabIndex = 2;
			this.vToolTip.SetToolTip(this.vNumericUpDown1, "");
			this.vNumericUpDown1.Value = new System.Decimal(new int[] {
																		  0,
																		  0,
																		  0,
																		  0});
			this.vNumericUpDown1.ValueDouble = 0D;
			this.vNumericUpDown1.ValueInt = 0;
			// 
			// vLabel2
			// 
			this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabel2.AutoSize = true;
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(153, 336);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(15, 13);
			this.vLabel2.TabIndex = 3;
			this.vLabel2.Text = "%";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			// 
			// SelecteCouleur
			// 
			this.AcceptButton = this.vOk;
			this.CancelButton = this.vAnnuler;
			this.ClientSize = new System.Drawing.Size(352, 366);
			this.Controls.Add(this.vLabel2);
			this.Controls.Add(this.vNumericUpDown1);
			this.Controls.Add(this.vLabel1);
			this.Controls.Add(this.vTabControl1);
			this.Controls.Add(this.vOk);
			this.Controls.Add(this.vAnnuler);
			this.DegradeActif = false;
			this.MinimumSize = new System.Drawing.Size(360, 275);
			this.Name = "SelecteCouleur";
			this.Text = "- Sélection d\'une couleur -";
			this.vToolTip.SetToolTip(this, "");
			this.SystemColorsChanged += new System.EventHandler(this.SelecteCouleur_SystemColorsChanged);
			this.AvantSauvegardXml += new System.EventHandler(this.SelecteCouleur_AvantSauvegardXml);
			this.ApresLectureXml += new System.EventHandler(this.SelecteCouleur_ApresLectureXml);
			this.vTabControl1.ResumeLayout(false);
			this.vTabPage2.ResumeLayout(false);
			this.vTabPage3.ResumeLayout(false);
			this.vTabPage1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Rebuilds the OS list so its swatches and rows reflect the new system colour values.
		/// </summary>
		private void SelecteCouleur_SystemColorsChanged(object sender, System.EventArgs e)
		{
			addsystemliste();
		}

		/// <summary>
		/// Closes without touching ColorSelect. vAnnuler is also the form's CancelButton, so
		/// pressing Escape ends up here too.
		/// </summary>
		private void vAnnuler_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The active tab picks the source of the colour. Each branch calls SetSelectedColor and
		/// Close only when it has a selection; otherwise the dialog stays open and ColorSelect is
		/// unchanged. This is reached by the button itself, by Enter as the AcceptButton, and by
		/// the double-click handlers.
		/// </summary>
		private void vOk_Click(object sender, EventArgs e)
		{
			if (vTabControl1.SelectedTab==vTabPage1)
			{
				if (this.avCouleurSelect!=null)
				{
					SetSelectedColor(this.avCouleurSelect.Color);
					this.Close();
				}
			}
			else
			if (vTabControl1.SelectedTab==vTabPage2)
			{
				// A negative Selected means no row. The index points into the sorted Items, and
				// column 1 supplies the enum value: a row whose column 1 reads "n" gives
				// Color.FromKnownColor((KnownColor)n).
				if (this.bListCouleurDef.Selected>=0)
				{
					SetSelectedColor(Color.FromKnownColor((KnownColor)System.Convert.ToInt32(this.bListCouleurDef.Items[this.bListCouleurDef.Selected].data[1].Text)));
					this.Close();			
				}
			}
			else
			if (vTabControl1.SelectedTab==vTabPage3)
			{
				if (this.bListCouleurOS.Selected>=0)
				{
					// Uses the same read-back as the predefined tab, applied to the OS list, which
					// is never sorted, so its rows stay in enum order.
					SetSelectedColor(Color.FromKnownColor((KnownColor)System.Convert.ToInt32(this.bListCouleurOS.Items[this.bListCouleurOS.Selected].data[1].Text)));
					this.Close();
				}
			}

		}

		private void vPanel_DoubleClick(object sender, EventArgs e)
		{
			// The event is raised by the swatch's inner panel, so its Parent is the AvCouleurs.
			// The swatch is recorded before PerformClick so that the custom-tab branch of
			// vOk_Click can use it.
			avCouleurSelect=(AvCouleurs)(((Control)(sender)).Parent);
			vOk.PerformClick();
		}

		private void vPanel_Enter(object sender, EventArgs e)
		{
			// Focus entering a swatch panel marks that swatch as the one OK will use. It stays
			// marked until another swatch panel is entered.
			avCouleurSelect=(AvCouleurs)(((Control)(sender)).Parent);
		}

		/// <summary>
		/// This handler is wired to the DoubleClick of both lists. vOk_Click reads the selected row
		/// of whichever list sits on the active tab.
		/// </summary>
		private void bListCouleurOS_DoubleClick(object sender, EventArgs e)
		{
			vOk.PerformClick();		
		}

		#region ColorSorter class
		/// <summary>
		/// Trie les éléments de la liste selon la donnée de leur première colonne.
		/// </summary>
		private class ColorSorter : IComparer 
		{
			/// <summary>
			/// Compares the donnee fields of the two rows' first columns as strings using
			/// CompareTo, which is culture-sensitive. Any pair where either side is not a
			/// BListViewItem counts as equal.
			/// </summary>
			public int Compare(object x, object y) 
			{

				if (x is BListViewItem && y is BListViewItem)
				{
					return (((string)((BListViewItem)x).data[0].donnee).CompareTo(((string)((BListViewItem)y).data[0].donnee)));
				}
				else
				{
					return 0;
				}
			}
		}
		#endregion

		#region Class TColor
		/// <summary>
		/// XML-serialisable holder for the custom swatches. Index i maps to avCouleurs(i+1) in both
		/// the save and the load handler, so the array length and this order must match the eight
		/// swatches.
		/// </summary>
		public class TColor : SerializableXml<TColor>
		{
			public Color[] TableCouleur=new Color[8];
		}//fin class TColor
		#endregion

		/// <summary>
		/// Runs before the form's XML save. It copies the eight current swatch colours into a
		/// TColor and stores its XML under section "Couleur", key "CouleurPerso", in the current
		/// user's settings.
		/// </summary>
		private void SelecteCouleur_AvantSauvegardXml(object sender, EventArgs e)
		{
			SelecteCouleur.TColor Couleur=new SelecteCouleur.TColor();

			Couleur.TableCouleur[0]=avCouleurs1.Color;
			Couleur.TableCouleur[1]=avCouleurs2.Color;
			Couleur.TableCouleur[2]=avCouleurs3.Color;
			Couleur.TableCouleur[3]=avCouleurs4.Color;
			Couleur.TableCouleur[4]=avCouleurs5.Color;
			Couleur.TableCouleur[5]=avCouleurs6.Color;
			Couleur.TableCouleur[6]=avCouleurs7.Color;
			Couleur.TableCouleur[7]=avCouleurs8.Color;

			Parametre.CurrentUser.ConfortParams.SetParam("Couleur","CouleurPerso",Couleur.ToXml());
		}

		private void SelecteCouleur_ApresLectureXml(object sender, EventArgs e)
		{
			// Defaults are built from each swatch's DefaultColor. They serve as the fallback
			// handed to GetParam when the key is absent, and as the replacement when LoadFromXML
			// returns null.
			SelecteCouleur.TColor Default=new SelecteCouleur.TColor();

			Default.TableCouleur[0]=avCouleurs1.DefaultColor;
			Default.TableCouleur[1]=avCouleurs2.DefaultColor;
			Default.TableCouleur[2]=avCouleurs3.DefaultColor;
			Default.TableCouleur[3]=avCouleurs4.DefaultColor;
			Default.TableCouleur[4]=avCouleurs5.DefaultColor;
			Default.TableCouleur[5]=avCouleurs6.DefaultColor;
			Default.TableCouleur[6]=avCouleurs7.DefaultColor;
			Default.TableCouleur[7]=avCouleurs8.DefaultColor;

			// With no settings object, the swatches keep whatever colours they currently show.
			if (Parametre.CurrentUser.ConfortParams!=null)
			{
				SelecteCouleur.TColor Couleur=SelecteCouleur.TColor.LoadFromXML((string)Parametre.CurrentUser.ConfortParams.GetParam("Couleur","CouleurPerso",Default.ToXml()));
				if (Couleur==null)
				{
					Couleur=Default;
				}

				// Stored colours are written back in the same index order the save handler used,
				// slot 0 to avCouleurs1 through slot 7 to avCouleurs8.
				avCouleurs1.Color=Couleur.TableCouleur[0];
				avCouleurs2.Color=Couleur.TableCouleur[1];
				avCouleurs3.Color=Couleur.TableCouleur[2];
				avCouleurs4.Color=Couleur.TableCouleur[3];
				avCouleurs5.Color=Couleur.TableCouleur[4];
				avCouleurs6.Color=Couleur.TableCouleur[5];
				avCouleurs7.Color=Couleur.TableCouleur[6];
				avCouleurs8.Color=Couleur.TableCouleur[7];
			}
		}
	}
}
