/*
 * Drives a screen for entering a new contact's first name, last name and e-mail. StartingCB takes
 * the Contacts collection passed as extra data, labels the fields and sets limits on the text
 * edits. ButtonsCallback then routes the paste, OK and hide-button presses. DoneCB hands the three
 * field texts to Contacts.AddContact and returns to the previous screen only when that call
 * succeeds; otherwise the screen stays open and shows an error popup.
 */
using Engine;
using Engine.GUI;
using System;
using Object = System.Object;
using static Engine.Languages;

namespace BrasaRix.ContactsGUI
{
  ////////////////////////////////////////////////////////////////////////////

  public class NewCC:NewCollectionController
  {
    /// <summary>
    /// Set in StartingCB from the screen's extra data; DoneCB refuses to add anything while it is
    /// null.
    /// </summary>
    private Contacts _contacts = null;

    public NewCC( Screens screens ):base( screens )
    {
    }// NewCC()


    ////////////////////////////////////////////////////////////////////////////

    public override void StartingCB( Object extraData )
    {
      if ( extraData != null )
      {
        try
        {
          _contacts = (extraData as Contacts);
        }
        catch ( Exception e )
        {
          Log.Exception( e );
        }
      }

      // Each label is rewritten only when it lacks its marker, so repeated starts do not stack "*
      // " prefixes; first name, e-mail and the required note get "* ", last name only a trailing
      // colon.
      if ( !_mainWinFirstNameLabelText.Text.StartsWith( "*" ) )
      {
        _mainWinFirstNameLabelText.Text =
             "* " + LSE( "ContactsNew_FirstName", "First Name" ) + ":";
      }

      if ( !_mainWinLastNameLabelText.Text.EndsWith( ":" ) )
      {
        _mainWinLastNameLabelText.Text =
              LSE( "ContactsNew_LastName", "Last Name" ) + ":";
      }

      if ( !_mainWinEMailLabelText.Text.StartsWith( "*" ) )
      {
        _mainWinEMailLabelText.Text =
              "* " + LSE( "ContactsNew_EMail", "E-Mail" ) + ":";
      }

      if ( !_mainWinRequiredLabelText.Text.StartsWith( "*" ) )
      {
        _mainWinRequiredLabelText.Text =
               "* " + LSE( "ContactsNew_Required", "Required" );
      }

      // Checked after the labels are set, so a missing collection still leaves labelled fields but
      // skips the edit setup below.
      if ( _contacts == null )
      {
        Log.ErrorNotSetup();
        return;
      }

      _mainWinEMailTextEdit.TextEditSetType( Button.TextEditType.Email );
      // Same 254-character limit as the clipboard read in PasteEmailCB, so a pasted address fits
      // the field.
      _mainWinEMailTextEdit.TextEditSetMaxLength( 254 );

      _mainWinFirstNameTextEdit.TextEditSetType( Button.TextEditType.String );
      _mainWinFirstNameTextEdit.TextEditFirstLetterCaps();
      _mainWinFirstNameTextEdit.TextEditSetMaxLength( 40 );

      _mainWinLastNameTextEdit.TextEditSetType( Button.TextEditType.String );
      _mainWinLastNameTextEdit.TextEditFirstLetterCaps();
      _mainWinLastNameTextEdit.TextEditSetMaxLength( 50 );
    }// StartingCB()


    ////////////////////////////////////////////////////////////////////////////

    public override void TickCB()
    {
    }// TickCB()


    ////////////////////////////////////////////////////////////////////////////

    public override bool ButtonsCallback( Button b, Button.CallbackInfo ci )
    {
      // Returns true when the press was handled here, false to let other handlers see it.
      if ( b == _mainWinPasteEmailButton )
      {
        PasteEmailCB();
      }
      else if ( b == _mainWinOKButton )
      {
        DoneCB();
      }
      else if ( b.IsHideButtonOfParentWindow() )
      {
        BackCB();
      }
      else
        return false;
      return true;
    }// ButtonsCallback()


    ////////////////////////////////////////////////////////////////////////////

    private void PasteEmailCB()
    {
      // Reads at most 254 characters; text that fails the address check leaves the field unchanged
      // and shows a two-second notice instead.
      string txt = Clipboard.GetString( 254 );
      if ( !Misc.IsEmailAddressValid( txt ) )
      {
        _mwin.PopupNoticeForTime( "The clipboard does not contain a valid email address.", 2.0  );
        return;
      }

      _mainWinEMailTextEdit?.TextEditSetText( txt );
    }// PasteEmailCB()


    ////////////////////////////////////////////////////////////////////////////

    public void DoneCB()
    {
      if ( _contacts == null )
      {
        Log.ErrorInternalError();
        return;
      }

      string err;
      // A negative result means the contact was rejected; err then holds the message, and the
      // screen remains open so the user can correct the fields.
      if ( _contacts.AddContact( _mainWinFirstNameTextEdit.TextEditGetText(),
                                 _mainWinLastNameTextEdit.TextEditGetText(),
                                 _mainWinEMailTextEdit.TextEditGetText(), false, true,
                                 out err ) < 0 )
      {
        _mwin.PopupErrorMessage( err );
        return;
      }

      _mwin.GoBackToPreviousScreen();
    }// DoneCB()


    ////////////////////////////////////////////////////////////////////////////

    public void BackCB()
    {
      _mwin.GoBackToPreviousScreen();
    }// BackCB()
  }//NewCC

  ////////////////////////////////////////////////////////////////////////////
}// namespace
