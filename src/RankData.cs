/*
 * Plain record for one ranking entry, holding rank, player id, medal count and total lap time,
 * with ToString for logging.
 */
using UnityEngine;

public class RankData {
    public int rank;
    public string id;
    public int medals;
    public int totalLapTime;
    public RankData(int rank, string id, int medals, int totalLapTime)
    {
        this.rank = rank;
        this.id = id;
        this.medals = medals;
        this.totalLapTime = totalLapTime;
    }
    public override string ToString()
    {
        return "rank : " + rank + ", id : " + id + ", medals : " + medals + ", TotalLapTime : " + totalLapTime;
    }
}
