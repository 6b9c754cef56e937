/*
 * Sub-menu dialog with no behavior beyond MenuBaseDialog.
 */
using UnityEngine;

public class MenuSubMenuDialogManager : MenuBaseDialog
{

}
