/*
 * Shared board constants. With BOTTOM_OF_SCREEN left at 0, GetGridHeight gives 6 + 0 + 1 = 7 rows.
 */
using UnityEngine;

public class Globals
{
    public static int FALL_AMOUNT = 1;
    public static int TOP_OF_SCREEN = 6;
	public static int SCREEN_WIDTH = 6;
    public static int BOTTOM_OF_SCREEN;

    public static char EMPTY_BLOCK = '0';

    public static float DROP_SPEED = 10f;

    public static int GetGridHeight()
    {
        return TOP_OF_SCREEN + (BOTTOM_OF_SCREEN * -1) + 1;
    }
}
