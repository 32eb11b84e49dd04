/*
 * Plain record of one stage result: theme, stage, medals earned and lap time. ToString leaves out
 * the theme.
 */
using UnityEngine;

public class ScoreData {
    public int theme;
    public int medals;
    public int stage;
    public int lapTime;
    public ScoreData( int theme, int stage, int medals, int lapTime)
    {
        this.theme = theme;
        this.stage = stage;
        this.medals = medals;
        this.lapTime = lapTime;
    }
    public override string ToString()
    {
        return "medals : " + medals + ", stage : " + stage + ", lapTime : " + lapTime;
    }
}
