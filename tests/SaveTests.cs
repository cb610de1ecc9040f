/*
 * Saves a string, an int and a Record through SaveLoadHandler and loads each back, and checks that
 * a deleted key no longer exists. It also checks StartOfWeek, and that the bool and DateTime field
 * handlers write an Entity member to PlayerPrefs under a key and read it back. DataMemberInfo is
 * built from either a FieldInfo or a PropertyInfo and offers the same get, set, name and type
 * calls for both.
 */
using System;
using Assets.Plugins.EntityToPlayerPrefs;
using Assets.Plugins.EntityToPlayerPrefs.FieldHandlers;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    public class Record
    {
        /// <summary>
        /// The protected field and the protected setter are checked after loading, so the round
        /// trip is expected to restore non-public members too.
        /// </summary>
        protected ObscuredInt rank;
        public ObscuredInt subRank { get; protected set; }
        public string label;

        public Record() { }
        public Record(int rank, int subRank) { this.rank = rank; this.subRank = subRank; }
        public int Rank { get { return rank; } }
    }

    [Fact]
    public void SaveLoadHandlerRoundTripsValuesAndDeletesKeys()
    {
        SaveLoadHandler.Save("text", "hello");
        SaveLoadHandler.Save("number", 42);
        SaveLoadHandler.Save("record", new Record(3, 7) { label = "P26" });

        Assert.Equal("hello", SaveLoadHandler.Load<string>("text"));
        Assert.Equal(42, SaveLoadHandler.Load<int>("number"));
        var record = SaveLoadHandler.Load<Record>("record");
        Assert.Equal(3, record.Rank);
        Assert.Equal(7, (int)record.subRank);
        Assert.Equal("P26", record.label);

        Assert.True(SaveLoadHandler.Exist("number"));
        SaveLoadHandler.DeleteKey("number");
        Assert.False(SaveLoadHandler.Exist("number"));
    }

    [Theory]
    [InlineData("2026-12-16", "2026-12-14")]
    [InlineData("2026-12-14", "2026-12-14")]
    public void StartOfWeekGivesTheMondayOnOrBefore(string day, string monday)
    {
        // AddHours(15) puts a time of day on the input, and the expected Monday has none, so the
        // result is also cut to midnight; the second row's day is already its own Monday.
        Assert.Equal(DateTime.Parse(monday), DateTime.Parse(day).AddHours(15).StartOfWeek(DayOfWeek.Monday));
    }

    class Entity
    {
        public bool flag;
        public DateTime When { get; set; }
    }

    [Fact]
    public void FieldHandlersStoreAMemberUnderAKeyAndReadItBack()
    {
        var entity = new Entity { flag = true, When = new DateTime(2026, 12, 18, 10, 30, 0, DateTimeKind.Utc) };
        var flag = new DataMemberInfo(typeof(Entity).GetField("flag"));
        var when = new DataMemberInfo(typeof(Entity).GetProperty("When"));

        new BoolFieldHandler().SetValue("flagKey", flag, entity);
        new DateTimeFieldHandler().SetValue("whenKey", when, entity);
        Host.Reset();

        // A bool is kept as a string: "__bool." followed by the value's text.
        Assert.Equal("__bool.True", PlayerPrefs.GetString("flagKey"));
        Assert.Equal(true, new BoolFieldHandler().GetValue("flagKey"));
        Assert.Equal(entity.When, new DateTimeFieldHandler().GetValue("whenKey"));
        Assert.Equal(DateTimeKind.Utc, ((DateTime)new DateTimeFieldHandler().GetValue("whenKey")).Kind);

        when.SetValue(entity, DateTime.MinValue);
        flag.SetValue(entity, false);
        Assert.Equal("When", when.GetName());
        Assert.Equal(typeof(bool), flag.GetMemberInfoType());
        Assert.False(flag.GetValue<bool>(entity));
        Assert.Equal(DateTime.MinValue, when.GetValue<DateTime>(entity));
    }
}
