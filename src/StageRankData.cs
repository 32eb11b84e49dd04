/*
 * Plain record for one stage ranking entry, holding stage, player id and lap time, with ToString
 * for logging.
 */
using UnityEngine;

public class StageRankData {
    public int stage;
    public string id;
    public int lapTime;
    public StageRankData(int stage, string id, int lapTime)
    {
        this.stage = stage;
        this.id = id;
        this.lapTime = lapTime;
    }
    public override string ToString()
    {
        return "stage : " + stage + ", id : " + id + ", lapTime : " + lapTime;
    }
}
