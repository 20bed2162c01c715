// The game's tables: DataManager.Table_Load reads the shipped stage maps, PVP maps and
// balls once; a second call adds nothing.
using Xunit;

public class DataTests
{
    [Fact]
    public void TheTablesLoadOnce()
    {
        TestHost.Start();
        DataManager data = Singleton<DataManager>.Instance;
        MapDataManager maps = Singleton<MapDataManager>.Instance;
        data.Table_Load();
        Assert.Equal(100, maps.data.Count);
        Assert.Equal(99, maps.data[99].index);
        Assert.Equal(80, maps.pvpDataMaps.Count);
        Assert.Equal(1, Singleton<PlayerManager>.Instance.DataVersion);
        Assert.Equal(12, Singleton<BallDataManager>.Instance.data.Count);

        data.Table_Load();
        Assert.Equal(100, maps.data.Count);
        Assert.Equal(80, maps.pvpDataMaps.Count);
        Assert.Equal(12, Singleton<BallDataManager>.Instance.data.Count);
    }
}
