/*
 * Values carried between a level and the screens after it: the lives left and the level's score.
 */
public static class Globals
{
    public static int lives = 3;
    public static int Score = 0;
}
