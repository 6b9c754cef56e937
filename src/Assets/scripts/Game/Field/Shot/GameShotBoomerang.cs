/*
 * Curving shot whose heading turns steadily toward the screen side the shooter is not on, while
 * its sprite spins independently. OnInit picks the turn direction and start heading from the
 * shooter's x position, and OnMove advances the heading, takes the travel direction from it and
 * then overwrites the displayed rotation with a separate spin before moving straight.
 */
using UnityEngine;

public class GameShotBoomerang : GameShotBase
{
	protected const float DISP_ROT_SPEED = 640;

	protected float currentAngle;
	protected float dispAngle;
	protected float angleFlag = 1f;

	override protected void OnInit()
	{
		base.OnInit();

		// Without a shooter the base heading from Use is kept, with angleFlag left at its previous
		// value.
		if (this.shooterObject == null) { return; }

		currentAngle = transform.localEulerAngles.z;
		
		GamePlayerCharaBase player = shooterObject.GetComponent<GamePlayerCharaBase>();

		// Shooters at x 320 or less start at -50 degrees and turn positively, others start at 50
		// degrees and turn negatively.
		if (player.transform.position.x <= 320f) {
			angleFlag = 1f;
			currentAngle = -50;

			dispAngle = 0;
		} else {
			angleFlag = -1f;
			currentAngle = 50;

			dispAngle = 0;
		}
		
		transform.rotation = Quaternion.Euler(0, 0, currentAngle);
		this.dir = this.transform.up;
	}
	override protected void OnMove()
	{
		currentAngle += (angleFlag * rotAngle * Time.deltaTime);
		
		transform.rotation = Quaternion.Euler(0, 0, currentAngle);
		// dir must be read here, before the rotation is replaced by the display spin below.
		this.dir = this.transform.up;

		dispAngle += (DISP_ROT_SPEED * Time.deltaTime * angleFlag);
		transform.rotation = Quaternion.Euler(0, 0, dispAngle);

		base.OnMove();
	}
}
