/*
 * Shows a how-to-play dialog whose tutorial buttons are revealed by stage progress and whose
 * clicks go to the menu manager. Open counts the available tutorials and toggles the children
 * ButtonTutorial1 to ButtonTutorial5. A click parses the number back out of the button name.
 * Closing reopens the option dialog.
 */
using System;

using UnityEngine;

public class MenuHowToPlayManager : MenuBaseDialog
{	
	private const int TUTOLIAL_START = 1;
	private const int TUTOLIAL_END = 5;

	[SerializeField]
	private MenuManager m_menuManager;
	[SerializeField]
	private MenuBaseDialog m_dialogOption;


	public override void Open()
	{
		base.Open();

		int available = this.GetAvailableHowToPlay();

		for( int i = TUTOLIAL_START; i <= TUTOLIAL_END; ++i )
		{
			// D1 produces single digits, so the names run from ButtonTutorial1 to ButtonTutorial5
			// and must match the child object names exactly.
			string obj_name = "ButtonTutorial" + i.ToString("D1");
			GameObject button = GameObjectUtil.FindChildObject( this.gameObject, obj_name );

			if( i <= available )
			{
				button.SetActive( true );
			}
			else
			{
				button.SetActive( false );
			}
		}

	}

	public void OnClickButtonPrologue()
	{
		m_menuManager.OpenPrologueDialog();
	}

	public void OnClickButtonTutorial( GameObject button )
	{
		string str = button.name;
		str = str.Replace( "ButtonTutorial", string.Empty );
		int n;
		// A button name with no number after the prefix, or with a number outside 1 to 5, is
		// ignored.
		if( int.TryParse( str, out n ) && TUTOLIAL_START <= n && n <= TUTOLIAL_END )
		{
			m_menuManager.OpenTutorial( n, true );
		}
	}

	public override void OnClickCloseButton()
	{
		m_dialogOption.Open();
		base.OnClickCloseButton();
	}
	
	private int GetAvailableHowToPlay()
	{
		// If stage 1 of level 2 is unlocked, all five tutorials are available. Otherwise the count
		// comes from the level 1 clears.
		UserStageData.Detail next_stage = Global.Instance.User.StageInfo.FindByLevel( 2 );
		
		if ( next_stage != null && next_stage.FindStageById( 1 ).Unlock )
		{
			return 5;
		}
		
		UserStageData.Detail stages = Global.Instance.User.StageInfo.FindByLevel( 1 );
		
		if ( stages == null )
		{
			return 0;
		}
		
		// Returns how many level-1 stages come before the first uncleared one. For example, stages
		// 1 and 2 cleared and stage 3 not cleared gives 2. A missing stage is skipped rather than
		// ending the count.
		for ( int i = 1; i <= 5; ++i )
		{
			UserStageData.StageInfo s = stages.FindStageById( i );
			if ( s != null && s.Clear == false )
			{
				return i - 1;
			}
		}
		
		return 5;
	}
}
