/*
 * Draws and drives a drop-down menu bar across the top of the window: columns whose titles sit on
 * the bar, each with rows, and rows that can open one level of sub rows. Building calls (New,
 * SetSizes, SetFont, AddCol, AddRowToCol and the like) change the Col/Row lists and rerun
 * UpdateBoxPositions, which stores every box position and width. Render then draws backgrounds,
 * either from separate textures or from regions of one image, and afterwards draws all text.
 * MouseMove and MousePress share the open-column, highlight and submenu indices, and TickCB
 * advances the submenu opening delay and the autohide slide. A typical order is constructor, New,
 * sizes, font and textures, columns and rows, TurnOn, then per-frame input, tick and Render.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
	public class Menu
	{
		/// <summary>
		/// Holds the bar's sizes, colours and on/enabled flags. SetSizes fills the base sizes, and
		/// UpdateSizeVariables derives the column, row and gap heights from barH.
		/// </summary>
		private class MenuInfo                  //-- playing menu
		{
			/// <summary>
			/// Stays null until the first AddCol. Render, MouseMove and MousePress all return early
			/// while it is null.
			/// </summary>
			public List<Col>			cols;	//-- if null then there are no cols
			/// <summary>
			/// Almost every public method checks on first; enabled only has an effect while on is
			/// true.
			/// </summary>
			public bool					on;
			public bool					enabled;
								                //-- these measurements will all be ratioed
			public int					barX;
			public int					barY;
			public int					barW;
			public int					barH;
			/// <summary>
			/// The bar height in screen pixels, barH times _window._ratio.Y. While the bar slides
			/// it shrinks to the visible part, and the main viewport is offset by it.
			/// </summary>
			public int					barHRatioed;

			public int					colX;
			public int					colY;
			public int					colH;
			/// <summary>
			/// Half of colH, used to centre title and extra text vertically on the bar.
			/// </summary>
			public int					colH2;

			public int					rowH;
			public int					rowH2;
			/// <summary>
			/// A quarter of rowH. Separator rows take this height in the layout instead of a full
			/// row height.
			/// </summary>
			public int					seperatorH;

			public int					accXGap;
			public int					rowTopGap;              //-- gap between the col and the top of the row box that drops down
			public int					rowBottomGap;

			public float				textSx;
			public float				textSy;
			public int					textX1Margin;
			public int					textX2Margin;
			public int					checkW;
			public int					checkH;
			public int					checkMargin;

			/// <summary>
			/// Stored for reference; SetSizes only applies the scaling when the caller passed a
			/// positive value.
			/// </summary>
			public float				overallMult;

			public ColourRGBA			textNormal;
			public ColourRGBA			textSelected;
			public ColourRGBA			textDisabled;

			/// <summary>
			/// When on, extraMenuText is drawn right-aligned at the far end of the bar.
			/// </summary>
			public bool					extraMenuTextOn;
			public TextContainer		extraMenuText;
		}

		/// <summary>
		/// One bar entry. X, titleW, rowsMaxW and rowsTotalH are recomputed by UpdateBoxPositions
		/// and must not be set by hand.
		/// </summary>
		private class Col
		{
			public List<Row>			rows;		//-- if null then this col has no drop row menu
			public TextContainer		title;
			public bool					active;
								//--
			public int					X;			//-- updated when a col is added/removed
			public int					titleW;
			public int					rowsMaxW;		//-- max width of all the rows
			/// <summary>
			/// Set to the Y of the last row placed, not a sum. For example, with colY 0, colH 25,
			/// rowTopGap 6 and three normal rows, the rows get Y 31, 56 and 81, so this is 81.
			/// </summary>
			public int					rowsTotalH;		//-- w and h of the drop down rows
		}

		/// <summary>
		/// Used both for column rows and for sub rows. Render and MouseMove only go one level down,
		/// so subRows inside a sub row are never shown.
		/// </summary>
		private class Row
		{
			public List<Row>			subRows;	//-- if null then this row has no drop row menu
			public bool					seperator;
			public TextContainer		text;
			public TextContainer		acc;
			/// <summary>
			/// Called with userData from MousePress when the row is clicked while enabled; a null
			/// callback only closes the menu.
			/// </summary>
			public RowCallback			callback;
			public bool					active;
									//--
			public bool					hasSubMenu;
			/// <summary>
			/// Left edge of this row's drop-out, in virtual pixels. It is placed right of the
			/// column box, or flipped to its left when it would pass the window width.
			/// </summary>
			public int					subRowX;
			public int					subRowY;
			public int					subsMaxW;
			public int					subsTotalH;

			public bool					isChecked;

			public bool					disabled;
			/// <summary>
			/// Absolute virtual Y of the row's top edge, used for both drawing and hit testing.
			/// </summary>
			public int					Y;			//-- updated when a row is added/removed
			/// <summary>
			/// Passed to the callback, and compared by CheckRowUsingUserData and
			/// CheckSubRowUsingUserData.
			/// </summary>
			public object				userData;
		}

		public delegate void RowCallback(object userData);
		//---------------------------------
		private const sbyte				NOT_HIDING			= 0;
		private const sbyte				HIDE_RUNNING		= 1;
		private const sbyte				UNHIDE_RUNNING		= 2;
		private const sbyte				HIDE_TIME			= 1;
		/// <summary>
		/// In this mode SetHidingHeight sets _hideY directly, and TickCB skips its timed slide.
		/// </summary>
		private const sbyte				HIDE_SET_HEIGHT		= 3;
		//---------------------------------
		private Program					_program;
		private Window					_window;
		private Graphics				_graphics;
		private bool					_setupDone;
		/// <summary>
		/// The Col at index _colOpen. Null means no column is open; MouseMove, MousePress and
		/// IsOpen use it as the open test.
		/// </summary>
		private Col						_colOpenp;
		/// <summary>
		/// Set each time MouseMove sees the pointer on an enabled submenu row. TickCB opens the
		/// drop-out 0.2 seconds after this.
		/// </summary>
		private double					_wantRowOpenTime;

		private Texture					_barTex;
		private Texture					_colHighTex;
		private Texture					_rowTopTex;
		private Texture					_rowMainTex;
		private Texture					_rowBottomTex;
		private Texture					_rowHighTex;
		private Texture					_rowSepTex;
		private Texture					_checkTex;
		/// <summary>
		/// The single image used when _texType is 1. In that mode every background is drawn from a
		/// UV region of it; when _texType is 0 the separate textures are used instead.
		/// </summary>
		private Texture					_tex;
		private sbyte					_texType;
		private bool					_texHasAlpha;

		private int						_mouseX;
		private int						_mouseY;

		private sbyte					_autohide;
		private bool					_hidden;
		/// <summary>
		/// The current slide state: not sliding, sliding up to hide, or sliding down to show.
		/// </summary>
		private sbyte					_hiding;
		/// <summary>
		/// How far the bar has slid up, from 0 (fully shown) to barH (fully hidden), in virtual
		/// pixels.
		/// </summary>
		private float					_hideY;
		private double					_startHidingTime;
		private double					_startShowingTime;
		private bool					_waitingToStartHiding;
		private bool					_waitingToStartShowing;
		/// <summary>
		/// Set when a left press lands on the menu, so the matching release is also swallowed and
		/// does not reach the game.
		/// </summary>
		private bool					_downPressedInMenu;

		private Font					_font;
		private Viewport				_mainViewport;
		private string					_texFilename;
		private float					_baselineAdjust;

		private MenuInfo				_menu								= new MenuInfo();
		private int						_highRow							= -1;
		private int						_highSub							= -1;
		private int						_colOpen							= -1;
		private int						_wantRowOpen						= -1;
		private int						_rowOpen							= -1;
		private ColourRGBA				_texColour							= new ColourRGBA(1f, 1f, 1f, 1f);
		private ColourRGBA				_texHighColour						= new ColourRGBA(1f, 1f, 1f, 1f);
		private bool					_setFullViewportWhenFinishedHiding	= true;
		/// <summary>
		/// Virtual pixels per second, multiplied by _program._fpsInverse on each tick. If that is
		/// 1/60, hiding moves 1.25 pixels per tick, so a 25-pixel bar takes 20 ticks to hide.
		/// </summary>
		private float					_hideSpeed							= 75f;
		private float					_showSpeed							= 150f;
		/// <summary>
		/// Waiting times in seconds, compared against _program._currentTime before a hide or show
		/// starts.
		/// </summary>
		private double					_hideDelay							= 2.0;
		private double					_showDelay							= 0.75;
		/// <summary>
		/// Scales every measured text width in GetTextWidth, and so every layout width.
		/// </summary>
		private float					_scalexAdjust						= 1f;
		/// <summary>
		/// The marker drawn at the right of rows that open a drop-out. Its width is added to those
		/// rows' width in UpdateBoxPositions.
		/// </summary>
		private TextContainer			_greaterThanText					= new TextContainer(">");
		//---------------------------------
		public Menu(Program program)
		{
			// Registers itself as the window's menu; a window that already has one leads to
			// Log.ExitPopup first.
			_program 				= program;
			_window					= program.GetWindow();
			_graphics				= program.GetGraphics();

			if (_window._menu != null)
			{
				Log.ExitPopup("The window already has a menu.");
			}

			_window.SetMenu(this);
		}
		
		~Menu()
		{
		}
		
		/// <summary>
		/// Resets the menu to an empty, switched-off bar with default sizes and colours. The menu
		/// stays off until TurnOn is called.
		/// </summary>
		public void New()
		{
			// Free drops all columns and rows, so earlier column and row ids stop meaning
			// anything.
			if (_setupDone)
			{
				Free();
				_setupDone				= false;
			}

			_menu.on			 	= false;
		
			_menu.cols				= null;
			//--
			_menu.barX				= 0;
			// The bar spans the full virtual width of the window.
			_menu.barW				= _window.VirtualSize.W;
			_menu.barY				= 0;
			//--
		
			SetSizes(-1, -1f, -1f, -1f, -1, -1, -1, -1, -1, -1, true);
			UpdateSizeVariables();

			SetTextColours(null, null, null);

			//--
			_highRow				= -1;
			_highSub				= -1;
			_colOpen				= -1;
			_colOpenp				= null;
			_wantRowOpen			= -1;
			// Clears every selection index so no stale column or row is treated as open or
			// highlighted.
			_rowOpen				= -1;
		
			_setupDone				= true;
		
			UpdateBoxPositions();

			// Leaves the bar fully shown with no pending hide or show.
			ResetHideVariables();
			_downPressedInMenu		= false;
		}
		
		/// <summary>
		/// Any negative argument selects a built-in default. Values are scaled by _window._ratioInv
		/// when ratioed is false, then by overallMult when it is positive and not 1. For example,
		/// barH -1 gives 25, and with overallMult 1.2 and ratioed true the bar becomes 30.
		/// UpdateSizeVariables then gives rowH 30, colH2 15, and rowTopGap and seperatorH 7.
		/// </summary>
		public void SetSizes(int barH, float overallMult, float textScaleX, float textScaleY, int checkXMargin, int textX1Margin, int textX2Margin, int textXAccGap, int checkW, int checkH, bool ratioed)		//-- all these are calculated off of the given barH (which is often the unratioed form, logical _window._size.H/drawHeight (440, 800x600), or _window.VirtualSize.H)
		{
			//--
			if (barH >= 0)
			{
				_menu.barH			= barH;
			}
			else
			{
				_menu.barH			= 25;
			}
		
			if (overallMult >= 0)
			{
				_menu.overallMult	= overallMult;
			}
			else
			{
				_menu.overallMult	= 1.0f;
			}
		
			if (textScaleX >= 0)
			{
				_menu.textSx		= textScaleX;
			}
			else
			{
				_menu.textSx		= 1.0f;
			}
		
			if (textScaleY >= 0)
			{
				_menu.textSy		= textScaleY;
			}
			else
			{
				_menu.textSy		= 1.0f;
			}
		
			if (checkXMargin >= 0)
			{
				_menu.checkMargin	= checkXMargin;
			}
			else
			{
				_menu.checkMargin	= 2;
			}
		
			if (textX1Margin >= 0)
			{
				_menu.textX1Margin	= textX1Margin;
			}
			else
			{
				_menu.textX1Margin	= 12;
			}
		
			if (textX2Margin >= 0)
			{
				_menu.textX2Margin	= textX2Margin;
			}
			else
			{
				_menu.textX2Margin	= 8;
			}
		
			if (textXAccGap >= 0)
			{
				_menu.accXGap		= textXAccGap;
			}
			else
			{
				_menu.accXGap		= 20;
			}
		
			if (checkW >= 0)
			{
				_menu.checkW		= checkW;
			}
			else
			{
				_menu.checkW		= 8;
			}
		
			if (checkH >= 0)
			{
				_menu.checkH		= checkH;
			}
			else
			{
				_menu.checkH		= 10;
			}
		
			// Converts values given in screen pixels into the menu's virtual units, using the same
			// _ratioInv factor MouseMove applies to pointer positions.
			if (!ratioed)
			{
				_menu.barH			= (int)(_menu.barH * _window._ratioInv.Y);
				_menu.rowH			= (int)(_menu.barH * _window._ratioInv.Y);

				_menu.textSx			= _menu.textSx * _window._ratioInv.X;
				_menu.textSy			= _menu.textSy * _window._ratioInv.Y;
				_menu.checkMargin		= (int)(_menu.checkMargin * _window._ratioInv.X);
				_menu.textX1Margin		= (int)(_menu.textX1Margin * _window._ratioInv.X);
				_menu.textX2Margin		= (int)(_menu.textX2Margin * _window._ratioInv.X);
				_menu.accXGap			= (int)(_menu.accXGap * _window._ratioInv.X);
				_menu.checkW			= (int)(_menu.checkW * _window._ratioInv.X);
				_menu.checkH			= (int)(_menu.checkH * _window._ratioInv.Y);
			}
		
			// Tests the parameter, not the stored value, so the -1 default and an explicit 0 both
			// leave the sizes unscaled.
			if (_menu.overallMult != 1.0f && overallMult > 0)
			{
				_menu.barH				= (int)(_menu.barH * _menu.overallMult);
				_menu.textSx			= _menu.textSx * _menu.overallMult;
				_menu.textSy			= _menu.textSy * _menu.overallMult;
				_menu.checkMargin		= (int)(_menu.checkMargin * _menu.overallMult);
				_menu.textX1Margin		= (int)(_menu.textX1Margin * _menu.overallMult);
				_menu.textX2Margin		= (int)(_menu.textX2Margin * _menu.overallMult);
				_menu.accXGap			= (int)(_menu.accXGap * _menu.overallMult);
				_menu.checkW			= (int)(_menu.checkW * _menu.overallMult);
				_menu.checkH			= (int)(_menu.checkH * _menu.overallMult);
			}
		
			// Derived heights and every box position depend on these sizes, so they are rebuilt
			// right away.
			UpdateSizeVariables();
		}
		
		/// <summary>
		/// A null argument picks black for normal, white for selected and mid grey for disabled
		/// text.
		/// </summary>
		public void SetTextColours(ColourRGBA? normal, ColourRGBA? selected, ColourRGBA? disabled)		//-- any params can be null
		{
			if (normal != null)
			{
				_menu.textNormal	= (ColourRGBA)normal;
			}
			else
			{
				_menu.textNormal	= new ColourRGBA(0.0f, 0.0f, 0.0f, 1.0f);
			}
        
			if (selected != null)
			{
				_menu.textSelected	= (ColourRGBA)selected;
			}
			else
			{
				_menu.textSelected	= new ColourRGBA(1f, 1f, 1f, 1f);
			}
        
			if (disabled != null)
			{
				_menu.textDisabled	= (ColourRGBA)disabled;
			}
			else
			{
				_menu.textDisabled	= new ColourRGBA(0.5f, 0.5f, 0.5f, 1f);
			}
		}
		
		/// <summary>
		/// _baselineAdjust shifts every drawn text line vertically, and _scalexAdjust scales
		/// measured widths, so the layout is redone.
		/// </summary>
		private void SetExtraTextVariables(float baselineAdjust, float scalexAdjust)
		{
			_baselineAdjust			= baselineAdjust;
			_scalexAdjust			= scalexAdjust;

			UpdateBoxPositions();
		}
		
		/// <summary>
		/// Integer division truncates: barH 25 gives colH2 12, rowH2 12, and rowTopGap,
		/// rowBottomGap and seperatorH 6. Rows are always as tall as the bar.
		/// </summary>
		private void UpdateSizeVariables()      //-- assumes _menu.barH has been set already
		{
			_menu.colH             	= _menu.barH;
			_menu.colH2				= _menu.colH / 2;
			_menu.rowH             	= _menu.barH;
			_menu.rowH2				= _menu.rowH / 2;
			_menu.rowTopGap			= _menu.rowH / 4;
			_menu.rowBottomGap		= _menu.rowTopGap;
			_menu.seperatorH		= _menu.rowH / 4;

			// Sets the full, unhidden screen height whatever _hideY is at that moment.
			_menu.barHRatioed		= (int)(_menu.barH * _window._ratio.Y);
			
			UpdateBoxPositions();
		}
		//--------------
		//-- textures --
		//--------------
		public void SetupTextures(Texture barTex, Texture colHighTex, Texture rowTopTex, Texture rowMainTex, Texture rowBottomTex, Texture rowHighTex, Texture rowSepTex, Texture checkTex)
		{
			_barTex					= barTex;
			_colHighTex				= colHighTex;
			_rowTopTex				= rowTopTex;
			_rowMainTex				= rowMainTex;
			_rowBottomTex			= rowBottomTex;
			_rowHighTex				= rowHighTex;
			_rowSepTex				= rowSepTex;
			_checkTex				= checkTex;

			if (_barTex == null || _rowTopTex == null || _rowMainTex == null || _rowBottomTex == null || _rowHighTex == null || _rowSepTex == null)
			{
				Log.Error("Some textures not ok");
			}
		
			//--
			_texType				= 0;  //-- graphics
		}
		//-----
		private bool SetupTextures2(string filename, int ext)     //-- for a single texture image (with an alpha layer)
		{
			_texType				= 1;  //-- image
		
			if (StringExtensions.IsEmpty(filename))
			{
				Log.Error("No Filename");
				return false;
			}
		
			if (!File.Exists(filename, false))
			{
				Log.Error("File does not exist");
				return false;
			}
		
			//--
			_texFilename			= filename;
			//--

			//--
			return(true);
		}
		//-----
		public bool CreateGraphics()
		{
			if (_texType != 1)  //-- image - all the other textures have been passed to the menu already
			{
				return(true);
			}

        
			if (_tex.Load(_texFilename, false, Texture.AlphaType.FromFileOrFull) == false)
			{
				return(false);
			}

			_texHasAlpha		= true;

			UpdateBoxPositions();
        
			//--
			ResetHideVariables();
			_downPressedInMenu	= false;

			return(true);
		}
		//-----
		public void DestroyGraphics()
		{

			if (_texType != 1)  //-- image - all the other textures have been passed to the menu already, so just exit so as to not destroy them (the caller has to do this)
			{
				return;
			}

			_tex.Destroy();
		}
		//-------------
		//-- auotmatic hiding of menu - either by time or by using MouseMove() to adjust the hiding height (with SetHidingHeight())
		//-------------
		private void AutoHide(sbyte autoHideOn)      //-- 0=not hiding, 1=turn hiding mode on
		{
			_autohide				= autoHideOn;
		
			if (_autohide == 0)
			{
				ResetHideVariables();
			}
		}
		//-----
		private void ResetHideVariables()
		{
			_waitingToStartHiding	= false;
			_waitingToStartShowing	= false;

			_hiding					= NOT_HIDING;
			_hideY					= 0;

			_menu.barHRatioed		= (int)(_menu.barH * _window._ratio.Y);

			_startHidingTime		= 0;
			_startShowingTime		= 0;

			_hidden					= false;
		}
		//-------------------------
		//-- stuff for your convenience
		public void TurnOn()
		{
			_menu.on = true;
			_menu.enabled = true;
			ResetHideVariables();
		}
		//-----
		public void TurnOff()
		{
			_menu.on = false;
		}
		//-----
		public bool Enable()    //-- returns false if TurnOff() has been called
		{
			if (_menu.on == false)
			{
				return false;
			}

			_menu.enabled		= true;
			return(true);
		}
		//-----
		public bool Disable()   //-- returns false if TurnOff() has been called
		{
			if (_menu.on == false)
			{
				return false;
			}
        
			_menu.enabled		= false;
        
			//-- forget ablut the mouse click if the menu was being opened
			_colOpen			= -1;
			_colOpenp			= null;
			_downPressedInMenu	= false;
			//--
        
			return(true);
		}
		//-----
		public bool EnableIfOn()            //-- if the menu is on, enable it
		{
			if (_menu.on == false)
			{
				return false;
			}

			return(Enable());
        
		}
		//-----
		public bool DisableIfOn()           //-- if the menu is on, disable it
		{
			if (_menu.on == false)
			{
				return false;
			}

			return(Disable());
        
		}
		//-----
		public bool IsEnabled()             //-- returns false if the menu is turned off, or is disabled (true otherwise)
		{
			if (_menu.on == false)
			{
				return false;
			}

			return _menu.enabled;
		}
		//-------------
		//-- auotmatic hiding of menu - either by time or by using MouseMove() to adjust the hiding height (with SetHidingHeight())
		//-------------
		private void StartHiding()      //-- called by the menu trying to autohide (when command clicked in the game), which might be cancelled after a while
		{
			if (_menu.on == false || _autohide == NOT_HIDING)
			{
				return;
			}

			// A hide that is already pending, running or finished is left alone, so repeated calls
			// do not restart the delay.
			if (_hidden || _waitingToStartHiding || _hiding == HIDE_RUNNING)
			{
				return;
			}
			// A pending show is dropped, since hiding wins when the pointer has left the bar.
			if (_waitingToStartShowing)
			{
				_waitingToStartShowing = false;
			}
			if (_mouseY < _menu.barH + _hideY)
			{
				return;         //-- don't want to hide when passing mouse over the menu bar
			}

			_waitingToStartHiding 	= true;
			_startHidingTime		= _program._currentTime;
		}
		//-----
		private void Hide()      //-- called by the menu trying to autohide (when command clicked in the game), which might be cancelled after a while (when the mouse re-enters the window's client area)
		{
			if (_menu.on == false || _autohide == NOT_HIDING)
			{
				return;
			}

			_waitingToStartHiding	= false;
			_waitingToStartShowing	= false;
        
			if (_mouseY < _menu.barH + _hideY)
			{
				return;         //-- don't want to hide when passing mouse over the menu bar
			}
        
			if (_hiding != NOT_HIDING)
			{
				if (_hiding == UNHIDE_RUNNING)
				{
					_hiding	= HIDE_RUNNING;
				}
        
				return;         //-- already hiding/unhiding
			}

			if (_hidden)
			{
				return;         //-- already hidden
			}

			//--
			_hiding		= HIDE_RUNNING;
			_hideY		= 0;
		}
		//-----
		private void StartUnhiding()            //-- called by the menu trying to autounhide (when the mouse re-enters the window's client area), which might be cancelled after a while (when the mouse leaves the client area)
		{
			if (_menu.on == false || _autohide == NOT_HIDING)
			{
				return;
			}

			if (!_hidden || _waitingToStartShowing || _hiding == UNHIDE_RUNNING)
			{
				return;
			}

			if (_waitingToStartHiding)
			{
				_waitingToStartHiding	= false;
			}
        
			if (_mouseY > _menu.barH)
			{
				return;
			}

			_waitingToStartShowing	= true;
			_startShowingTime		= _program._currentTime;
		}
		//-----
		private void Unhide()       //-- called by the menu trying to autounhide (when the mouse re-enters the window's client area), which might be cancelled after a while (when the mouse leaves the client area)
		{
			if (_menu.on == false || _autohide == NOT_HIDING)
			{
				return;
			}

			if (!_hidden && _hiding == NOT_HIDING)
			{
				return;         //-- already unhidden
			}
        
			//--
			_waitingToStartHiding = false;
			_waitingToStartShowing = false;

			if (_hiding != NOT_HIDING)
			{
				if (_hiding == HIDE_RUNNING)
				{
					_hiding	= UNHIDE_RUNNING;
				}

				return;         //-- already hiding/unhiding
			}

			_hiding		= UNHIDE_RUNNING;
			_hidden		= false;
			_hideY		= _menu.barH;
		}
		//-----
		private void HideNow()
		{
			if (_menu.on == false || _autohide == NOT_HIDING)
			{
				return;
			}

			_waitingToStartHiding	= false;

			_hideY					= _menu.barH;
			_hiding					= NOT_HIDING;
			_hidden					= true;

			if (_setFullViewportWhenFinishedHiding)
			{
				_graphics.SetViewportFullScreen();
			}
		}
		//-----
		private void UnhideNow()
		{
			if (_menu.on == false || _autohide == NOT_HIDING)
			{
				return;
			}

			_waitingToStartHiding	= false;
			_waitingToStartShowing	= false;

			_hiding					= NOT_HIDING;
			_hidden					= false;
			_hideY					= 0;

			_menu.barHRatioed		= (int)(_menu.barH * _window._ratio.Y);
		}
		//-----
		private bool IsHidingOrUnhiding()           //-- true if hiding or unhiding - for your convenience
		{
			if (_menu.on == false || _autohide == NOT_HIDING)
			{
				return false;
			}

			if (_hiding != NOT_HIDING)
			{
				return(true);
			}

			return(false);
		}
		//-------------------------------------------------------
		private void SetHidingHeight(float hPerc)     //-- if hidingHeightPerc <= 0 menu will be hidden, >= 1 it will be unhidden
		{
			if (_menu.on == false || _autohide != HIDE_SET_HEIGHT)
			{
				return;
			}

			if (hPerc <= 0)
			{
				HideNow();
				return;
			}
			
			if (hPerc >= 1.0f)
			{
				UnhideNow();
				return;
			}

			//--
			Unhide();
			_hideY				= _menu.barH * (1.0f - hPerc);
			_menu.barHRatioed	= (int)((_menu.barH - _hideY) * _window._ratio.Y);
		}
		//-------------------------------------------------------
		private void TickCB()
		{
			if (_menu.on == false)
			{
				return;
			}

			//--
			if (_autohide != NOT_HIDING)
			{
				if (_waitingToStartHiding)
				{
					if (_program._currentTime > _startHidingTime + _hideDelay)
					{
						_waitingToStartHiding = false;
						Hide();
					}

				}
				else if (_waitingToStartShowing)
				{
					if (_program._currentTime > _startShowingTime + _showDelay)
					{
						_waitingToStartShowing = false;
						// The pointer is checked again once the delay expires, so a pointer that
						// left the bar during the wait does not bring the bar back.
						if (_mouseY <= _menu.barH)           //-- don't want to hide when passing mouse over the menu bar
						{
							Unhide();
						}
					}
				}
				else if (_autohide != HIDE_SET_HEIGHT)
				{
					if (_hiding == HIDE_RUNNING)
					{
						// barHRatioed follows the visible part, so SetMainScreenViewport shrinks
						// its offset as the bar slides away.
						_hideY				+= _hideSpeed*_program._fpsInverse;
						_menu.barHRatioed	= (int)((_menu.barH - _hideY) * _window._ratio.Y);
						// Clamps at barH and finishes. The viewport is widened to the full screen
						// only here and in HideNow.
						if (_hideY >= _menu.barH)
						{
							_hideY			= _menu.barH;
							_hiding			= NOT_HIDING;
							_hidden			= true;

							if (_setFullViewportWhenFinishedHiding)
							{
								_graphics.SetViewportFullScreen();
							}
						}

					}
					else if (_hiding == UNHIDE_RUNNING)
					{
						_hideY				-= _showSpeed*_program._fpsInverse;
						_menu.barHRatioed	= (int)((_menu.barH - _hideY) * _window._ratio.Y);
						if (_hideY <= 0)
						{
							_hideY			= 0;
							_hiding			= NOT_HIDING;
							_hidden			= false;

							// Back to full height so the offset matches a fully shown bar exactly.
							_menu.barHRatioed	= (int)(_menu.barH * _window._ratio.Y);
						}
					}
				}
			}
		

			// Drop-outs only open or close while the bar is fully shown and not sliding.
			if (_hiding == NOT_HIDING && !_hidden)
			{
				// Opens the requested drop-out after 0.2 seconds of hover. The timer is reset
				// here, so the close test below measures from the moment it opened.
				if (_wantRowOpen >= 0 && _program._currentTime >= _wantRowOpenTime + 0.2)
				{
					_rowOpen			= _wantRowOpen;
					_wantRowOpen		= -1;
					_wantRowOpenTime	= _program._currentTime;
				}
				else if (_wantRowOpen < 0 && _rowOpen != -1 && _highRow >= 0 && _highRow != _rowOpen && _program._currentTime >= _wantRowOpenTime+0.25)
				{
					_rowOpen			= -1;		//-- the mouse hasn't lingered over another row that would have a submenu - so cancelling the row submenu
					_wantRowOpen		= -1;
				}
			}
		}
		//-----
		private void MouseInCaptionBarCB()
		{
			if (_menu.on == false || _autohide == NOT_HIDING)
			{
				return;
			}

			Unhide();
		}
		//_____________________________________________________________________________________
		public void SetFont(Font fd)
		{
			if (fd == null)
			{
				Log.Error("No font.");
				_font = null;
				return;
			}

			_font = fd;
		}
		//---------
		private void Free()
		{
			if (_menu.cols == null)
			{
				return;
			}

			foreach (var colp in _menu.cols)
			{
				if (colp.rows == null)
				{
					continue;
				}
				
				foreach (var rowp in colp.rows)
				{
					if (rowp.subRows == null)
					{
						continue;
					}

					rowp.subRows.Clear();
					rowp.subRows = null;
				}

				colp.rows.Clear();
				colp.rows		= null;
			}

			_menu.cols.Clear();
			_menu.cols 		= null;

			_setupDone 		= false;
		}
		//-- cols
		public int AddCol(string text)  //-- returns colId, or -1 if error
		{
			if (StringExtensions.IsEmpty(text))
			{
				Log.Error("No text");
				return-1;
			}

			if (_menu.cols == null)
			{
				_menu.cols	= new List<Col>();
			}

			var colp			= new Col();
			colp.title			= new TextContainer(text);
			colp.active			= true;
			_menu.cols.Add(colp);

			// The whole layout is rebuilt on every add, because each column's X depends on the
			// widths of the columns before it.
			UpdateBoxPositions();

			return(_menu.cols.Count-1);
		}
		//-- rows
		public int AddRowToCol(int colId, string text, string acc, RowCallback callback, object userData)   //-- callback can be null, colId can be -1 if so returns -1 immediately - returns rowId, or -1 if error
		{
			if (colId < 0)
			{
				return-1;
			}

			if (colId < 0 || colId >= GetNumCols())
			{
				Log.Error("Invalid col id: " + colId);
				return(-1);
			}

			Col colp;
			if (GetColPointer(colId, out colp) == false)
			{
				Log.Error(Log.StandardError.InternalError);
				return(-1);
			}

			if (colp.rows == null)
			{
				colp.rows		= new List<Row>();
			}

			var rowp			= new Row();
			rowp.text			= new TextContainer(text);
			rowp.seperator		= (StringExtensions.IsEmpty(text));

			rowp.active			= true;
			rowp.hasSubMenu		= false;
			rowp.callback		= callback;
			rowp.userData		= userData;
			// Always holds a container, even for a null acc, so later code can call HasContent on
			// it without a null check.
			rowp.acc			= new TextContainer(acc);

			colp.rows.Add(rowp);
        
			UpdateBoxPositions();
        
			return(colp.rows.Count-1);
		}
		//---
		private int AddSubMenuToCol(int colId, string title)        //-- returns 0=ok or -1 on error
		{
			int rowId			= AddRowToCol(colId, title, null, null, 0);
			if (rowId < 0)
			{
				Log.Error("Problem adding row");
				return-1;
			}

			Col colp;
			Row rowp;
			if (GetColAndRowPointers(colId, rowId, out colp, out rowp) == false)
			{
				Log.Error(Log.StandardError.InternalError);
				return(-1);
			}

			rowp.hasSubMenu		= true;

			return(0);
		}
		//---
		private int AddRowToSubMenu(int colId, int rowId, string text, string acc, RowCallback callback, int userData)      //-- returns the sub row id, or -1 on error
		{
			if (colId < 0 || rowId < 0)
			{
				return-1;
			}

			Col colp;
			Row rowp;
			if (GetColAndRowPointers(colId, rowId, out colp, out rowp) == false)
			{
				return-1;
			}

			if (rowp.subRows == null)
			{
				rowp.subRows		= new List<Row>();
			}
			
			var subRowp			= new Row();

			subRowp.text		= new TextContainer(text);
			subRowp.seperator	= (StringExtensions.IsEmpty(text));

			subRowp.active		= true;
			subRowp.hasSubMenu 	= false;
			subRowp.callback	= callback;
			subRowp.acc			= new TextContainer(acc);
			subRowp.userData	= userData;

			rowp.subRows.Add(subRowp);
			
			UpdateBoxPositions();

			return(rowp.subRows.Count-1);
		}
		//-----
		public bool RemoveAllRowsFromCol(int colId)             //-- removes all the rows and all their submenu rows
		{
			Col colp;
			if (GetColPointer(colId, out colp) == false)
			{
				return false;
			}

			if (colp.rows == null)
			{
				return true;     //-- already none
			}

			foreach (var rowp in colp.rows)
			{
				if (rowp.subRows == null)
				{
					continue;
				}

				rowp.subRows.Clear();
				rowp.subRows	= null;
			}

			colp.rows.Clear();
			colp.rows = null;

			//--
			UpdateBoxPositions();

			//--
			return(true);
		}
		//-----
		private bool RemoveAllRowsFromSubMenu(int colId, int rowId)
		{
			Col colp;
			Row rowp;
			if (GetColAndRowPointers(colId, rowId, out colp, out rowp) == false)
			{
				return false;
			}

			if (rowp.subRows == null)
			{
				return true; //-- already none
			}

			rowp.subRows.Clear();
			rowp.subRows = null;

			//--
			UpdateBoxPositions();

			//--
			return(true);
		}
		//---------
		private void CheckRow(int colId, int rowId, bool check)      //-- it's up to the caller to implement the code to only allow one to be checked at a time, etc
		{
			Col colp;
			Row rowp;
			if (GetColAndRowPointers(colId, rowId, out colp, out rowp) == false)
			{
				return;
			}

			rowp.isChecked		= check;
		}
		//-----
		private void CheckRowUsingUserData<T>(int colId, T userData, bool check, bool exclusive)    //-- exclusive is if only one of the items with the particular userData can be checked at a time
		{
			Col colp;
			if (GetColPointer(colId, out colp) == false)
			{
				return;
			}

			if (colp.rows == null)
			{
				Log.Error("No rows.");
				return;
			}

			foreach (var rowp in colp.rows)
			{
				if (rowp.userData.GetType() != typeof(T))
				{
					continue;
				}
				
				if (((T)rowp.userData).Equals(userData))
				{
					rowp.isChecked	= check;
				}
				else if (check && exclusive)
				{
					rowp.isChecked 	= false;
				}

			}
		}
		//-----
		private void CheckSubRow(int colId, int rowId, int subRowNum, bool check)      //-- it's up to the caller to implement the code to only allow one to be checked at a time, etc
		{
			Col colp;
			Row rowp, subRowp;
			if (GetColAndRowAndSubRowPointers(colId, rowId, subRowNum, out colp, out rowp, out subRowp) == false)
			{
				return;
			}

			subRowp.isChecked	= check;
		}
		//-----
		private void CheckSubRowUsingUserData<T>(int colId, int rowId, T userData, bool check, bool exclusive)    //-- exclusive is if only one of the items with the particular userData can be checked at a time
		{
			Col colp;
			Row rowp;
			if (GetColAndRowPointers(colId, rowId, out colp, out rowp) == false)
			{
				return;
			}

			if (rowp.subRows == null)
			{
				Log.Error("No sub rows.");
				return;
			}

			foreach (var subRowp in rowp.subRows)
			{
				if (subRowp.userData.GetType() != typeof(T))
				{
					continue;
				}
				
				if (((T)subRowp.userData).Equals(userData))
				{
					subRowp.isChecked	= check;
				}
				else if (check && exclusive)
				{
					subRowp.isChecked 	= false;
				}
			}
		}
		//---------
		private void EnableRow(int colId, int rowId, bool enable)
		{
			Col colp;
			Row rowp;
			if (GetColAndRowPointers(colId, rowId, out colp, out rowp) == false)
			{
				return;
			}

			rowp.disabled		= !enable;
		}
		//-----
		private void EnableSubRow(int colId, int rowId, int subRowId, bool enable)
		{
			Col colp;
			Row rowp, subRowp;
			if (GetColAndRowAndSubRowPointers(colId, rowId, subRowId, out colp, out rowp, out subRowp) == false)
			{
				return;
			}

			subRowp.disabled	= !enable;
		}
		//---------
		private int GetNumCols()
		{
			if (_menu.cols == null)
			{
				return 0;
			}

			return _menu.cols.Count;
		}
		//-----
		private int GetNumRowsInCol(int colId)
		{
			Col colp;
			if (GetColPointer(colId, out colp) == false)
			{
				return 0;
			}

			if (colp.rows == null)
			{
				return(0);
			}

			return colp.rows.Count;
		}
		//-----
		private int GetNumSubsInRow(int colId, int rowId)
		{
			Col colp;
			Row rowp;
			if (GetColAndRowPointers(colId, rowId, out colp, out rowp) == false)
			{
				return 0;
			}

			if (rowp.subRows == null)
			{
				return 0;
			}

			return rowp.subRows.Count;
		}
		//-----
		private string GetColumnRowText(int colId, int rowId)      //-- returns internal string, so don't go modifying it
		{
			Col colp;
			Row rowp;
			if (GetColAndRowPointers(colId, rowId, out colp, out rowp) == false)
			{
				return null;
			}

			if (rowp.text.IsEmpty())
			{
				return null;
			}

			return rowp.text.Text;
		}
		//---------
		//-- internal helpers for getting specific cols/rows
		//---------
		private bool GetColPointer(int colNum, out Col col)
		{
			col = null;
			
			if (_menu.cols == null)
			{
				Log.Error("No columns");
				return false;
			}

			if (colNum < 0 || colNum >= _menu.cols.Count)
			{
				Log.Error("Bad col num: " + colNum);
				return(false);
			}

			col	= _menu.cols[colNum];
			
			return(true);
		}
		//-----
		private bool GetColAndRowPointers(int colNum, int rowNum, out Col col, out Row row)
		{
			row = null;
		
			if (GetColPointer(colNum, out col) == false)
			{
				return(false);
			}

			if (col.rows == null)
			{
				Log.Error("No rows");
				return(false);
			}
		
			//--
			if (rowNum < 0 || rowNum >= col.rows.Count)
			{
				Log.Error("Bad row num: " + rowNum);
				return(false);
			}
		
			row		= col.rows[rowNum];
		
			return(true);
		}
		//-----
		private bool GetColAndRowAndSubRowPointers(int colNum, int rowNum, int subRowNum, out Col col, out Row row, out Row subRow)
		{
			subRow = null;
			row	= null;
		
			if (GetColAndRowPointers(colNum, rowNum, out col, out row) == false)
			{
				return(false);
			}

			if (row.subRows == null)
			{
				Log.Error("No sub rows");
				return(false);
			}
		
			//--
			if (subRowNum < 0 || subRowNum >= row.subRows.Count)
			{
				Log.Error("Bad sub row num: " + subRowNum);
				return(false);
			}
		
			subRow	= row.subRows[subRowNum];
		
			return(true);
		}
		//---------
		//-- internal
		//---------
		private void UpdateBoxPositions()     //-- only called when the user adds or removes cols/rows/subrows, it doesn't need to be called by the user
		{
			if (_menu.cols == null)
			{
				return;
			}

			int y, x = 0;
			foreach (var colp in _menu.cols)
			{
				colp.X			= _menu.colX + x;
				y				= 0;

				colp.rowsMaxW 	= 0;
				if (colp.rows != null)
				{
					int yadd			= _menu.colY + _menu.colH + _menu.rowTopGap;

                
					foreach (var rowp in colp.rows)
					{
						rowp.Y		= yadd;

						rowp.subsMaxW	= 0;
						if (rowp.subRows != null)
						{
							rowp.subsTotalH	= 0;

							rowp.subsMaxW	= 0;
							// The drop-out starts level with its parent row. Its first sub row
							// sits rowTopGap lower, leaving room for the top cap Render draws
							// there.
							rowp.subRowY	= yadd;
							int yadd2		= yadd + _menu.rowTopGap;

							rowp.subsTotalH	= 0;
							foreach (var subRowp in rowp.subRows)
							{
								subRowp.Y = yadd2;
								if (subRowp.seperator)
								{
									yadd2	+= _menu.seperatorH;
								}
								else
								{
									yadd2	+= _menu.rowH;
								}
                            
								//--
								if (subRowp.seperator)
								{
									rowp.subsTotalH	+= _menu.seperatorH;
								}
								else
								{
									rowp.subsTotalH	+= _menu.rowH;
								}
                            
                            
							
								//--
								int w			= GetTextWidth(subRowp.text) + _menu.textX1Margin + _menu.textX2Margin;
								// An accelerator widens the box by accXGap plus its own width, so
								// it fits at the right edge without touching the label.
								if (subRowp.acc.HasContent())
								{
									w			+= _menu.accXGap;
									w			+= GetTextWidth(subRowp.acc);
								}
							
								if (w > rowp.subsMaxW)
								{
									rowp.subsMaxW = w;
								}
							}

						}

						//--
						y					= yadd;
						if (rowp.seperator)
						{
							yadd			+= _menu.seperatorH;
						}
						else
						{
							yadd			+= _menu.colH;
						}

						//--
						int w2				= GetTextWidth(rowp.text) + _menu.textX1Margin + _menu.textX2Margin;
						
						// Rows that have sub rows get one more margin plus the width of the marker
						// drawn at their right.
						if (rowp.subRows != null)
						{
							w2				+= _menu.textX1Margin + GetTextWidth(_greaterThanText);
						}
						
						if (rowp.acc.HasContent())
						{
							w2				+= _menu.accXGap;
							w2				+= GetTextWidth(rowp.acc);
						}
					
						if (w2 > colp.rowsMaxW)
						{
							colp.rowsMaxW = w2;
						}
					}
				}
            
				//--
				colp.rowsTotalH	= y;
            
				//--
				colp.titleW		= GetTextWidth(colp.title) + _menu.textX1Margin + _menu.textX2Margin - _menu.checkMargin;
            
				//--
				x				+= colp.titleW;     //-- next column in the menu bar is placed next to the previous one
            
				//--
				if (colp.rows != null)
				{
					// A second pass, because rowsMaxW is only final after every row is measured.
					// For example, with VirtualSize.W 800, column X 700, rowsMaxW 90 and subsMaxW
					// 60, 790 + 60 = 850 passes 800, so subRowX becomes 640.
					foreach (var rowp in colp.rows)
					{
						rowp.subRowX = colp.X + colp.rowsMaxW;
						if (rowp.subRowX+rowp.subsMaxW > _window.VirtualSize.W)
						{
							rowp.subRowX = colp.X - rowp.subsMaxW;
						}
					}
				}
			}
		}
		//---------
		private int GetTextWidth(TextContainer str)
		{
			if (str.IsEmpty())
			{
				return 0;
			}

			if (_font == null)
			{
				return 0;
			}

			float sx, sy;
			_font.GetScale(out sx, out sy);

			_font.SetScale(_menu.textSx, _menu.textSy);

			int w			= (int)_font.GetStringWidth(str.Text, true);

			_font.SetScale(sx, sy);

			return (int)Math.Round(w*_scalexAdjust);
		}
		//------------     JUST USE _font.DrawStringAlign()
		private void DrawText(int x, float y, TextContainer str, Font.TextAlign xalign, Font.VertTextAlign yalign)
		{
			if (str.IsEmpty())
			{
				return;
			}

			if (_baselineAdjust != 0)
			{
				y += _baselineAdjust;
			}
        
			//--
			if (_font != null)
			{
				_font.DrawStringAlign(x, y, xalign, yalign, str, false);
			}
		}

		/// <summary>
		/// Needs _font to be set; Render returns before any text work when it is null.
		/// </summary>
		private void SetTextColour(ColourRGBA col)
		{
			_font.SetColour(col);
		}
		//---------------
		//-- viewports --
		//---------------
		public void SetFullViewport()
		{
			_graphics.SetViewportFullScreen();
		}
		//-----
		public void SetMainScreenViewport()  //-- do not use SetViewport() after SetMainScreenViewport() or any other *Viewport() functions - it's just for the menu
		{
			if (_menu.on == false || _hidden)  //-- odd - probably calling SetMainViewport() by mistake
			{
				SetFullViewport();     //-- do what the caller probably really wants instead
				return;
			}

			if (_menu.barHRatioed <= 0)
			{
				_graphics.SetViewportFullScreen();
				return;
			}

			_mainViewport			= Graphics.ViewportFromSize(0, _menu.barHRatioed, _window.Size.W, _window.Size.H-_menu.barHRatioed);
			_graphics.SetViewportToViewportStruct(_mainViewport);
		}
		//-----
		public void SetMainScreenViewport(in IDimension d)              //-- use this to make a viewport with given X, Y, W and H inside the client area, adjusting the viewport to include the menu height and offset
		{
			if (_menu.on == false || _hidden)
			{
				_graphics.SetViewportToSize(d);
				return;
			}

			if (_menu.barHRatioed <= 0)
			{
				_graphics.SetViewportToSize(d);
				return;
			}

			_mainViewport			= Graphics.ViewportFromSize(d.X, d.Y + _menu.barHRatioed, d.W, d.H-_menu.barHRatioed);
			_graphics.SetViewportToViewportStruct(_mainViewport);
		}
		//------
		private void SetExtraMenuText(bool on, string str)       //-- can be turned off at any time - just empty the string to clear it)
		{
			if (on == false || StringExtensions.IsEmpty(str))
			{
				_menu.extraMenuTextOn		= false;
				return;
			}

			_menu.extraMenuText			= new TextContainer(str);
			_menu.extraMenuTextOn		= true;
		}
		//---------------------------------
		public void Render()
		{
			if (_font == null)
			{
				return;
			}

			if (_menu.on == false)
			{
				return;
			}

			if (_hidden)
			{
				return;
			}

			if (_menu.cols == null)     //-- menu not filled
			{
				return;
			}

			//--
			float origSx, origSy;
			bool didPrepareForRenderingNotStaged	= false;
			bool didPrepareForDrawingNotStaged		= false;
			ColourRGBA? texColour;
			Texture texturep						= null;

			didPrepareForRenderingNotStaged		= _graphics.PrepareFor2DIfNeeded(true);

			//--
			_graphics.BeginRendering(false, false);

			//--
			if (_texHasAlpha)
			{
				_graphics.EnableDefaultBlendingType();
			}

			//--
			float drawY				= _menu.barY - _hideY;
			if (drawY > 0)
			{
				drawY				= 0;
			}

			//--
			if (_texType == 0)      //-- graphics
			{
				//--
				_barTex.SetPosition(_menu.barX, drawY, _menu.barW, _menu.barH);
				_barTex.Draw();
			}
			else
			{
				//-- part A
				float partW				= 16;
				_tex.SetPosition(_menu.barX, drawY, partW, _menu.barH);
				texColour				= _texColour;
				_tex.DrawPartWithColour(0.005f, 0.005f, 0.12f, 0.12f, texColour);

				_tex.SetPosition(partW, drawY, _menu.barW-partW-partW, _menu.barH);
				texColour				= _texColour;
				_tex.DrawPartWithColour(0.13f, 0.005f, 0.87f, 0.12f, texColour);

				//-- section 5
				_tex.SetPosition(_menu.barX+_menu.barW-partW, drawY, partW, _menu.barH);
				texColour				= _texColour;
				_tex.DrawPartWithColour(0.88f, 0.005f, 0.995f, 0.12f, texColour);
			}


			//------------------
			//-- menu bar
			//------------------
			int numCols 				= _menu.cols.Count;
			for (int curCol = 0; curCol < numCols; curCol++)
			{
				var colp 				= _menu.cols[curCol];
				
				//--
				if (curCol == _colOpen)
				{
					if (_texType == 0)  //--  graphics
					{
						if (_colHighTex != null)
						{
							_colHighTex.SetPosition(colp.X, _menu.colY, colp.titleW, _menu.colH);
							_colHighTex.DrawWithColour(_texHighColour);
						}
					}
					else                //-- image
					{
						_tex.SetPosition(colp.X, _menu.colY, colp.titleW, _menu.colH);
						texColour			= _texColour;
						_tex.DrawPartWithColour(0.005f, 0.13f, 0.495f, 0.245f, texColour);
					}

					//--
					if (_texType == 0)  //-- graphics
					{
						// The top cap fills the rowTopGap between the bar and the first row,
						// matching the offset UpdateBoxPositions used.
						_rowTopTex.SetPosition(colp.X, _menu.colY+_menu.colH, colp.rowsMaxW, _menu.rowTopGap);
						_rowTopTex.Draw();
					}
					else                //-- image
					{
						_tex.SetPosition(colp.X, _menu.colY+_menu.colH, colp.rowsMaxW, _menu.rowTopGap);
						texColour			= _texColour;
						_tex.DrawPartWithColour(0.005f, 0.255f, 0.495f, 0.37f, texColour);
					}

					//--
					if (colp.rows != null)
					{
						int numRows		= colp.rows.Count;
						for (int curRow = 0; curRow < numRows; curRow++)
						{
							Row rowp 			= colp.rows[curRow];

							// partId chooses the image region: 0 normal, 1 highlighted, 2
							// separator. In graphics mode texturep is chosen instead. A
							// highlighted but disabled row falls back to the normal piece.
							int partId			= -1;
							int h 				= 0;
							if (rowp.seperator)
							{
								h				= _menu.seperatorH;
							
								if (_texType == 0)  //-- graphics
								{
									texturep	= _rowSepTex;
								}
								else                //-- image
								{
									partId		= 2;
								}
							}
							else
							{
								if (curRow == _highRow)
								{
									if (_texType == 0)  //-- graphics
									{
										if (rowp.disabled == false)
										{
											texturep 	= _rowHighTex;
										}
										else
										{
											texturep 	= _rowMainTex;
										}
									}
									else
									{
										if (rowp.disabled == false)
										{
											partId		= 1;
										}
										else
										{
											partId		= 0;
										}

									}
								}
								else if (_texType == 0)     //-- graphics
								{
									texturep 	= _rowMainTex;
								}
								else
								{
									partId		= 0;
								}
							
								//--
								h 				= _menu.rowH;
							}
							//-----
							if (_texType == 0)      //-- graphics
							{
								if (texturep != null)
								{
									texturep.SetPosition(colp.X, rowp.Y, colp.rowsMaxW, h);
									// The highlight colour follows the row index alone, so a
									// disabled highlighted row still gets _texHighColour on the
									// normal texture.
									if (curRow == _highRow)
									{
										texturep.DrawWithColour(_texHighColour);
									}
									else
									{
										texturep.DrawWithColour(_texColour);
									}
								}
							}
							else if (partId >= 0)   //-- image
							{
								_tex.SetPosition(colp.X, rowp.Y, colp.rowsMaxW, h);

								switch (partId)
								{
								case 0:
									texColour				= _texColour;
									_tex.DrawPartWithColour(0.005f, 0.38f, 0.495f, 0.495f, texColour);
									break;
								case 1:
									texColour				= _texHighColour;
									_tex.DrawPartWithColour(0.005f, 0.505f, 0.495f, 0.62f, texColour);
									break;
								case 2:
									texColour				= _texColour;
									_tex.DrawPartWithColour(0.005f, 0.63f, 0.495f, 0.745f, texColour);
									break;
								}
							}
						
							//--
							if (rowp.isChecked)
							{
								// The check mark is centred in a full row height. With rowH 25 and
								// checkH 10 it sits 7 pixels below the row's top.
								DrawCheckTex(colp.X+_menu.checkMargin, rowp.Y + (_menu.rowH-_menu.checkH)/2);
							}
						
							//-----------
							//-- submenu (this rows drop down row)
							//-----------
							if (rowp.hasSubMenu && curRow == _rowOpen)
							{
								if (rowp.subRows != null)
								{
									if (_texType == 0)  //-- graphics
									{
										_rowTopTex.SetPosition(rowp.subRowX, rowp.subRowY, rowp.subsMaxW, _menu.rowTopGap);
										_rowTopTex.Draw();
									}
									else                //-- image
									{
										_tex.SetPosition(rowp.subRowX, rowp.subRowY, rowp.subsMaxW, _menu.rowTopGap);
										_tex.DrawPart(0.005f, 0.255f, 0.495f, 0.37f);
									}

									//--
									int numSubRows	= rowp.subRows.Count;
									for (int curSubRow = 0; curSubRow < numSubRows; curSubRow++)
									{
										Row subRowp = rowp.subRows[curSubRow];

										int subPartId	= -1;
										if (subRowp.seperator) 
										{
											h			= _menu.seperatorH;
										
											if (_texType == 0)  //-- graphics
											{
												texturep = _rowSepTex;
											}
											else
											{
												subPartId	= 2;
											}
										}
										else
										{
											if (curSubRow == _highSub)
											{
												if (_texType == 0)  //-- graphics
												{
													if (subRowp.disabled == false)
													{
														texturep = _rowHighTex;
													}
													else
													{
														texturep = _rowMainTex;
													}
												}
												else
												{
													if (subRowp.disabled == false)
													{
														subPartId	= 1;
													}
													else
													{
														subPartId	= 0;
													}

												}
											}
											else if (_texType == 0)     //-- graphics
											{
												texturep = _rowMainTex;
											}
											else
											{
												subPartId	= 0;
											}
										
											//--
											h = _menu.rowH;
										}
										//-----
										if (_texType == 0)                  //-- graphics
										{
											if (texturep != null)
											{
												texturep.SetPosition(rowp.subRowX, subRowp.Y, rowp.subsMaxW, h);
												if (curSubRow == _highSub)
												{
													texturep.DrawWithColour(_texHighColour);
												}
												else
												{
													texturep.DrawWithColour(_texColour);
												}
                                        
											}
										}
										else if (subPartId >= 0)   //-- image
										{
											_tex.SetPosition(rowp.subRowX, subRowp.Y, rowp.subsMaxW, h);

											switch (subPartId)
											{
											case 0:
												texColour				= _texColour;
												_tex.DrawPartWithColour(0.005f, 0.38f, 0.495f, 0.495f, texColour);
												break;
											case 1:
												texColour				= _texHighColour;
												_tex.DrawPartWithColour(0.005f, 0.505f, 0.495f, 0.62f, texColour);
												break;
											case 2:
												texColour				= _texColour;
												_tex.DrawPartWithColour(0.005f, 0.63f, 0.495f, 0.745f, texColour);
												break;
											}
										}
									
										//--
										if (subRowp.isChecked)
										{
											DrawCheckTex(rowp.subRowX+_menu.checkMargin, subRowp.Y+(_menu.rowH-_menu.checkH)/2);
										}
									}
                                
									if (_texType == 0)  //-- graphics
									{
										// The bottom cap goes just under the last sub row:
										// subRowY, plus the top gap, plus the summed sub row
										// heights.
										_rowBottomTex.SetPosition(rowp.subRowX, rowp.subRowY + rowp.subsTotalH + _menu.rowTopGap, rowp.subsMaxW, _menu.rowBottomGap);
										_rowBottomTex.Draw();
									}
									else                //-- image
									{
										_tex.SetPosition(rowp.subRowX, rowp.subRowY + rowp.subsTotalH + _menu.rowTopGap, rowp.subsMaxW, _menu.rowBottomGap);
										_tex.DrawPart(0, 0.75f, 0.5f, 0.875f);
									}
								}
							}
						}

						if (_texType == 0)      //-- graphics
						{
							// Placed at colY + colH + rowsTotalH. rowsTotalH already holds the
							// last row's absolute Y, so this adds to it.
							_rowBottomTex.SetPosition(colp.X, _menu.colY+_menu.colH+colp.rowsTotalH, colp.rowsMaxW, _menu.rowBottomGap);
							_rowBottomTex.Draw();
						}
						else                    //-- image
						{
							_tex.SetPosition(colp.X, _menu.colY+_menu.colH+colp.rowsTotalH, colp.rowsMaxW, _menu.rowBottomGap);
							_tex.DrawPart(0.005f, 0.755f, 0.495f, 0.87f);
						}
					}
				}
			}
			//-------------------------
			//-- text -----------------
			//-------------------------
			//-------------------------
			if (_texHasAlpha)
			{
				// Blending is turned off before the text pass.
				_graphics.DisableBlending();
			}

			// The font's scale is saved here and put back at the end, since the menu draws at its
			// own text scale.
			_font.GetScale(out origSx, out origSy);

			_font.SetScale(_menu.textSx, _menu.textSy);
			_font.PrepareForDrawingIfNeeded(1, out didPrepareForDrawingNotStaged, true);
			SetTextColour(_menu.textNormal);

			if (_menu.extraMenuTextOn)
			{
				// The extra text and the titles are moved up by _hideY, just like the bar
				// background.
				DrawText(_window.VirtualSize.W-_menu.textX1Margin, _menu.colY+_menu.colH2 - _hideY, _menu.extraMenuText, Font.TextAlign.Right, Font.VertTextAlign.Center);
			}
        
			//--
        	numCols						= _menu.cols.Count;
			for (int curCol = 0; curCol < numCols; curCol++)
			{
				var colp				= _menu.cols[curCol];
			
				//--
				if (curCol == _colOpen)
				{
					SetTextColour(_menu.textSelected);
				}
				
				DrawText(colp.X+_menu.textX1Margin-_menu.checkMargin, _menu.colY+_menu.colH2 - _hideY, colp.title, Font.TextAlign.Left, Font.VertTextAlign.Center);
			
				if (curCol == _colOpen)
				{
					SetTextColour(_menu.textNormal);
				}

				//--
				if (curCol == _colOpen && colp.rows != null)
				{
					int numRows	= colp.rows.Count;
					for (int curRow = 0; curRow < numRows; curRow++)
					{
						var rowp = colp.rows[curRow];
					
						// Separators have no label or accelerator to draw.
						if (!rowp.seperator)
						{
							if (rowp.disabled == true)
							{
								SetTextColour(_menu.textDisabled);
							}
							else if (curRow == _highRow)
							{
								SetTextColour(_menu.textSelected);
							}
						
							//--
							DrawText(colp.X+_menu.textX1Margin, rowp.Y+_menu.rowH2, rowp.text, Font.TextAlign.Left, Font.VertTextAlign.Center);
						
							//--
							if (rowp.acc.HasContent())
							{
								DrawText(colp.X+colp.rowsMaxW-_menu.textX2Margin, rowp.Y+_menu.rowH2, rowp.acc, Font.TextAlign.Right, Font.VertTextAlign.Center);
							}
						
							//--
							if (rowp.disabled == true || curRow == _highRow)
							{
								SetTextColour(_menu.textNormal);
							}
						
							//-----------
							//-- submenu
							//-----------
							if (rowp.hasSubMenu && rowp.disabled == false)
							{
								//--
								DrawText(colp.X+colp.rowsMaxW-_menu.textX1Margin, rowp.Y+_menu.rowH2, _greaterThanText, Font.TextAlign.Right, Font.VertTextAlign.Center);
							
								//--
								if (curRow == _rowOpen)
								{
									if (rowp.subRows != null)
									{
										int numSubRows	= rowp.subRows.Count;
                                    
										for (int curSubRow = 0; curSubRow < numSubRows; curSubRow++)
										{
											Row subRowp	= rowp.subRows[curSubRow];
                                        
											if (!subRowp.seperator)
											{
												if (subRowp.disabled == true)
												{
													SetTextColour(_menu.textDisabled);
												}
												else if (curSubRow == _highSub)
												{
													SetTextColour(_menu.textSelected);
												}
                                            
												DrawText(rowp.subRowX+_menu.textX1Margin, subRowp.Y+_menu.rowH2, subRowp.text, Font.TextAlign.Left, Font.VertTextAlign.Center);
                                            
												//--
												if (subRowp.acc.HasContent())
												{
													DrawText(rowp.subRowX+rowp.subsMaxW-_menu.textX2Margin, subRowp.Y+_menu.rowH2, subRowp.acc, Font.TextAlign.Right, Font.VertTextAlign.Center);
												}
                                            
												//--
												if (subRowp.disabled == true || curSubRow == _highSub)
												{
													SetTextColour(_menu.textNormal);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			//--
			if (didPrepareForDrawingNotStaged)
			{
				_font.RestoreAfterDrawing();
			}

			_font.SetScale(origSx, origSy);

			//--
			_graphics.EndRendering();


			//--
			if (didPrepareForRenderingNotStaged)
			{
				_graphics.RestoreAfter2D();
			}

		}
		//---------------------------------
		private void DrawCheckTex(int x, int y)
		{
			if (_checkTex == null)
			{
				return;
			}

			_graphics.SaveOrRestoreBlendingState(true);
			_graphics.EnableBlendingType(Graphics.BlendStateType.SourceColor_InverseSourceColor);
        
			//--
			_checkTex.SetPosition(x, y, _menu.checkW, _menu.checkH);
			_checkTex.Draw();
        
			//--
			_graphics.SaveOrRestoreBlendingState(false);
		}
		//-------------------------
		public bool MouseMove(in Vector2? pos)		//-- pos in logical window pixel (not viewport) - returns true if Menu handled the input/click, so that the game should ignore it
		{
			if (_menu.on == false)
			{
				return false;
			}

			//--
			if (_menu.cols == null)    //-- not filled
			{
				return false;
			}

			//--
			if (pos != null)
			{
				var posv	= (Vector2)pos;
				var posx 	= (int)(posv.X*_window._ratioInv.X);
				var posy 	= (int)(posv.Y*_window._ratioInv.Y);
				_mouseX 	= posx;
				_mouseY 	= posy;
			}

			//--
			if (_hiding == HIDE_RUNNING || _waitingToStartHiding)
			{
				if (_mouseY < _menu.barH-_hideY)
				{
					StartUnhiding();
					return true;           //-- don't pass the mouse top bar to the game
				}
            
				return false;
			}
			else if (_hiding == UNHIDE_RUNNING || _waitingToStartShowing)
			{
				return false;
			}

			// A disabled menu still takes moves over the shown bar, or over the top 2-pixel strip
			// when hidden, so they do not reach what is underneath.
			if (_menu.enabled == false)
			{
				if (!_hidden && _mouseY <= _menu.barH)
				{
					return true;     //-- don't pass this mouse move on to whatever is behind it
				}
            
				if (_hidden && _mouseY < 2) //-- since the viewport might not be adjusted upwards to {0,0} in HideNow() - it will if _setFullViewportWhenFinishedHiding is true
				{
					return true;
				}
            
				return false;
			}
			else if (_hidden)
			{
				if (_mouseY < 2)
				{
					StartUnhiding();
					return true;
				}
            
				return false;
			}

			// With no column open, the bar only takes moves over itself. In HIDE_TIME mode,
			// leaving it starts the hide delay.
			if (_colOpenp == null)  //-- no menu open
			{
				if (_mouseY <= _menu.barH)
				{
					StartUnhiding();
					return true;
				}
				else if (_autohide == HIDE_TIME)
				{
					StartHiding();
				}

				//--
				return false;
			}

			// Highlights are worked out again on every move from the pointer position alone.
			_highRow 					= -1;
			_highSub 					= -1;

			//-- check for a new col being opened
			int numCols 				= _menu.cols.Count;
			for (int col_i = 0; col_i < numCols; col_i++)
			{
				var colp 				= _menu.cols[col_i];
                    
				// Once a column is open, just hovering another title switches to it and closes any
				// drop-out from the old one.
				if (_mouseX >= colp.X && _mouseX < colp.X+colp.titleW && _mouseY >= _menu.colY && _mouseY < _menu.colY+_menu.colH)
				{
					if (_colOpen != col_i)
					{
						_colOpen		= col_i;
						_colOpenp		= colp;

						_highRow		= -1;
						_rowOpen		= -1;
						_wantRowOpen	= -1;
					}

					return true;
				}
			}

			// Moves over the rest of the bar are taken without changing anything.
			if (_mouseY >= _menu.colY && _mouseY < _menu.colY+_menu.colH)
			{
				return true;
			}
        
			//-- check for processing hover
			if (_colOpenp.rows != null)
			{
				int numRows	= _colOpenp.rows.Count;
				for (int row_i = 0; row_i < numRows; row_i++)
				{
					var rowp		= _colOpenp.rows[row_i];

					//-- check for processing on activated row
					if (_mouseX >= _colOpenp.X && _mouseX < _colOpenp.X+_colOpenp.rowsMaxW && _mouseY >= rowp.Y && _mouseY < rowp.Y+_menu.rowH)
					{
						_highRow = row_i;
						UnhideNow();
					}
					else if (row_i == _rowOpen)
					{
						if (rowp.subRows != null && rowp.disabled == false)
						{
							int numSubRows	= rowp.subRows.Count;
							for (int subRow_i = 0; subRow_i < numSubRows; subRow_i++)
							{
								//-- check for processing from already active submenu
								Row subRowp	= rowp.subRows[subRow_i];
                            
								if (_mouseX >= rowp.subRowX && _mouseX < rowp.subRowX+rowp.subsMaxW && _mouseY >= subRowp.Y && _mouseY < subRowp.Y+_menu.colH)
								{
									_highSub		= subRow_i;
									_highRow		= _rowOpen;
									_wantRowOpen	= -1;
									UnhideNow();
								}
							}
						}
					}
				}
			}
			
			//--
			if (_highRow >= 0)
			{
				Row rowp;
				// The out parameter writes the open Col back into _colOpenp.
				if (GetColAndRowPointers(_colOpen, _highRow, out _colOpenp, out rowp))
				{
					// Each move over an enabled drop-out row resets the timer, so the 0.2-second
					// delay counts from the last move on that row.
					if (rowp.hasSubMenu && rowp.disabled == false)
					{
						_wantRowOpen		= _highRow;
						_wantRowOpenTime	= _program._currentTime;
					}
					else
					{
						_wantRowOpen		= -1;
					}
				}
			}
			else
			{
				_wantRowOpen = -1;
			}

			//--
			return true;     //-- don't pass this mouse move on to whatever is behind it
		}
		//-----
		public bool MousePress(sbyte button, bool down)
		{
			if (button != 0)
			{
				_downPressedInMenu = false;
				return false;
			}

			if (_menu.on == false)
			{
				_downPressedInMenu = false;
				return false;
			}

			if (_menu.cols == null)
			{
				_downPressedInMenu = false;
				return false;          //-- not filled
			}

			//--
			if (_menu.enabled == false)
			{
				if (!_hidden && _mouseY <= _menu.barH)
				{
					return true;
				}
            
				if (_hidden && _mouseY < 2)
				{
					return true;
				}
            
				return false;
			}
			else if (!down)               //-- mouse up
			{
				// A release is taken while a column is open, or when the press that started it was
				// taken by the menu.
				if (_colOpenp != null)              //-- a menu was doing something, so eat this mouse up, otherwise we don't know that it cam original from the menuy or not, so fall back to _downPressedInMenu
				{
					_downPressedInMenu = false;
					return true;
				}
            
				if (_downPressedInMenu == true)
				{
					_downPressedInMenu = false;
					return true;
				}

				return false;
			}

			//-- must be mouse down
			if (_hiding != NOT_HIDING)
			{
				if (_mouseY < _menu.barY - _hideY)
				{
					_downPressedInMenu = true;
					return true;
				}
            	
				_downPressedInMenu = false;
				return false;
			}
			else if (_hidden)
			{
				_downPressedInMenu = false;
				return false;
			}

			// With nothing open, a press on a title opens that column and shows the bar fully. Any
			// other press passes through.
			if (_colOpenp == null || _colOpen < 0)           //-- main menu not openp
			{
				//-- is a col being clicked on?
				int numCols = _menu.cols.Count;
				for (int col_i = 0; col_i < numCols; col_i++)
				{
					var colp = _menu.cols[col_i];

					if (_mouseX >= colp.X && _mouseX < colp.X+colp.titleW && _mouseY >= _menu.colY && _mouseY < _menu.colY+_menu.colH)
					{
						//--
						_colOpen	= col_i;
						_colOpenp	= colp;

						//--
						_highRow	= -1;
						_rowOpen	= -1;
						_wantRowOpen= -1;

						//--
						UnhideNow();
						_downPressedInMenu = true;
						return true;
					}
				}
            
				_downPressedInMenu = false;
				return false;
			}

			//--
			_downPressedInMenu = true;

			//-- check if user is clicking on the open col title
			if (_mouseY >= _menu.colY && _mouseY < _menu.colY+_menu.colH)
			{
				//--
				_colOpen	= -1;
				_colOpenp	= null;

				//--
				if (_autohide == HIDE_TIME)
				{
					StartHiding();
				}
            
				return true;
			}

			//-- see if we're clicking on a row under the currenly open col
			int numRows	= GetNumRowsInCol(_colOpen);
			// While a drop-out is open, only a highlighted, enabled sub row fires its callback and
			// closes everything. A highlighted disabled sub row keeps the menu open, and a press
			// with no sub row highlighted closes the column.
			if (_rowOpen >= 0)              //-- we're clicking on a submenu row
			{
				int numSubRows = GetNumSubsInRow(_colOpen, _rowOpen);
				//--
				if (_highSub >= 0 && _highSub < numSubRows)
				{
					Col colp;
					Row rowp, subRowp;
					if (GetColAndRowAndSubRowPointers(_colOpen, _rowOpen, _highSub, out colp, out rowp, out subRowp) == false)
					{
						Log.Error("Internal Error true");
						return true;
					}

					if (subRowp.disabled == false)
					{
						if (subRowp.callback != null)
						{
							subRowp.callback(subRowp.userData);
						}
					
						_rowOpen	= -1;
						_wantRowOpen= -1;
					
						_colOpen	= -1;
						_colOpenp	= null;
					
						//--
						if (_autohide == HIDE_TIME)
						{
							StartHiding();
						}
					}
				}
				else
				{
					//--
					_colOpen	= -1;
					_colOpenp	= null;

					//--
					if (_autohide == HIDE_TIME)
					{
						StartHiding();
					}
				}
			}
			else if (_highRow >= 0 && _highRow < numRows)
			{
				Col colp;
				Row rowp;
				if (GetColAndRowPointers(_colOpen, _highRow, out colp, out rowp) == false)
				{
					Log.Error("Internal Error 2");
				}

				if (rowp.disabled == false && rowp.hasSubMenu == false)
				{
					//--
					if (rowp.callback != null)
					{
						rowp.callback(rowp.userData);
					}
				
					//--
					_colOpen	= -1;
					_colOpenp	= null;

					//--
					if (_autohide == HIDE_TIME)
					{
						StartHiding();
					}
				}
			}
			else
			{
				_rowOpen		= -1;
				_wantRowOpen	= -1;

				//--
				_colOpen		= -1;
				_colOpenp		= null;

				//--
				if (_autohide == HIDE_TIME)
				{
					StartHiding();
				}
			}
       
        	return true;
		}
		//-----
		public bool IsOn()		//-- returns true if TurnOn() has been called
		{
			return _menu.on;
		}
		//-----
		public bool IsShown()   //-- on and not hidden, just check _hidden (true even if Disable() has been called now)
		{
			if (_menu.on == true && _hidden == false)
			{
				return(true);
			}

			return(false);
		}
		//-----
		public bool IsHidden()  //-- on and hidden, just check _hidden (true even if Disable() has been called now)
		{
			if (_menu.on == true && _hidden == true)
			{
				return(true);
			}

			return(false);
		}
		//-----
		public bool IsOpen()    //-- on, not hidden and open with drop mouse - just uses _colOpenp to decide if the menu is open
		{
			if (IsShown() == false)
			{
				return(false);
			}

			if (_colOpenp != null)
			{
				return(true);
			}

			return(false);
		}
		//-----
		public void Close()     //-- closes the menu and sets _colOpenp = null etc
		{
			if (IsOpen() == false)
			{
				return;
			}

			//--
			_colOpen = -1;
			_colOpenp = null;

			//--
			if (_autohide == HIDE_TIME)
			{
				StartHiding();
			}
		}
		//-----
		public int GetMenuBarHeight()           //-- in virtual window pixels
		{
			if (!_menu.on || _hidden)
			{
				return 0;
			}

			return _menu.barH;
		}
		//-----
		public int GetMenuBarScreenHeight()     //-- in actual screen pixels, ratioed if the window is virtual in a different size
		{
			if (!_menu.on || _hidden)
			{
				return 0;
			}

			return _menu.barHRatioed;
		}
		//-----
		public Viewport GetMainScreenViewportCopy()            //-- useful for caller
		{
			if (!_menu.on || _menu.barHRatioed <= 0)
			{
				return _graphics.GetFullScreenViewportCopy();
			}

			//--
			return _mainViewport;
		}
		//--------------------------------
		public void CropToAreaRatioed(Dimension area)
		{
			if (_menu.on && !_hidden)
			{
				_graphics.CropToAreaRatioed(area.X, area.Y, area.W, area.H+_menu.barHRatioed);
			}
			else
			{
				_graphics.CropToAreaRatioed(area);
			}
		}
		//-----
		public void CropToAreaRatioed(float x, float y, float w, float h)
		{
			if (_menu.on && !_hidden)
			{
				_graphics.CropToAreaRatioed(x, y, w, h+_menu.barHRatioed);
			}
			else
			{
				_graphics.CropToAreaRatioed(x, y, w, h);
			}
		}
		//-----
		public void CropToAreaInViewportRatioed(Dimension area)              //-- works out any needed offsets and adjustments to area and then calls the Graphics functions
		{
			if (_menu.on && !_hidden)
			{
				_graphics.CropToAreaInViewportRatioed(area.X, area.Y-_menu.barH, area.W, area.H+_menu.barH);
			}
			else
			{
				_graphics.CropToAreaInViewportRatioed(area);
			}
		}
		//--------
		public void Exit()
		{
			//--
			if (_setupDone)
			{
				Free();
			}

			_setupDone			= false;
			_menu.on 			= false;

			if (_setFullViewportWhenFinishedHiding)
			{
				_graphics.SetViewportFullScreen();
			}

			_downPressedInMenu	= false;
        }
	}
}
