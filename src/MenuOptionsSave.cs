/*
 * Shows a save options menu with a button that reports whether storage writes are enabled, plus a
 * back button. The label is the negation of Storage.IsWriteDisabled, so "True" means saving is on.
 * resetMenu re-reads the flag each time the menu is reset.
 */
using UnityEngine;
using UnityEngine.Video;

	public sealed class MenuOptionsSave : PigMenu
	{
		private static string savingStr = "MENU_SAVE_ON";

		private PigGameButtonSmall savingButton;
		private PigGameButtonSmall backButton;

		private const int SAVING_BUTTON = 1;

		private const int QUIT_BUTTON = 11;

		public MenuOptionsSave()
		{
			doesTransition = false;

			centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;

			drawBackgroundSprite = false;
		}

		public override void LoadContent()
		{
			base.LoadContent();

			buttonManager = new ButtonPositionManager(this);
			buttonManager.setSpacing(0, buttonSpacing);
			// Buttons are laid out from the horizontal centre, starting 400 pixels above the
			// vertical centre.
			buttonManager.DrawOffset().set((CalnoLioBase.GameWidth / 2), (CalnoLioBase.GameHeight / 2) - 400);
			setButtonManager(buttonManager);

			savingButton = new PigGameButtonSmall(this, savingStr, new FontDrawer(MidGame.talkFont),
				new GenericButtonActioner(SAVING_BUTTON, 0), 0);
			savingButton.setNameAppend(savingStr, new string[]{" " + !PigEatBallGame.Storage.IsWriteDisabled});

			// This menu passes the back caption key as a literal string.
			backButton = new PigGameButtonSmall(this, "Back_Button", new FontDrawer(MidGame.talkFont),
				new GoToMenuActioner(parentMenu), 0);

			ConnectButtons();
		}

		public void ConnectButtons()
		{
			addButton(savingButton);
			addButton(backButton);

			LinkAllButtonsVertically();

			SetBackButton(backButton);
			SetFirstButton(savingButton);

			MakeButtonsWide();
		}

		public override void resetMenu()
		{
			base.resetMenu();

			savingButton.setNameAppend(savingStr, new string[]{" " + !PigEatBallGame.Storage.IsWriteDisabled});

			// The width is taken from the game's current width on every reset.
			buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
		}

		public override void callFunction(ButtonActioner actioner)
		{
			switch(((GenericButtonActioner)actioner).functionIndex)
			{
				// The press only clears IsWriteDisabled and never sets it, so after any press the
				// label reads "True".
				case SAVING_BUTTON:
				{
					PigEatBallGame.Storage.IsWriteDisabled = false;
					savingButton.setNameAppend(savingStr, new string[]{" " + !PigEatBallGame.Storage.IsWriteDisabled});
				}
				break;
			}
		}
	}
