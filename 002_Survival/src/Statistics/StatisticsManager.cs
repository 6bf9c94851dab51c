/*
 * Loads its counters from the data service under "Statistics.Data", starting empty when none are
 * stored, and subscribes to StatisticsInc in the constructor. Each increment finds or adds the
 * entry for its key, raises both Count and Total, and stores the whole list again. Get reads the
 * all-lives Count, and ClearLocal zeroes only the per-life Totals.
 */
using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Statistics.Signals;

namespace Statistics
{
    /// <summary>
    /// Counts every StatisticsInc by its key, over all lives and in this life, and keeps the counts
    /// in the save.
    /// </summary>
    public class StatisticsManager
    {
        private const string Key = "Statistics.Data";

        private readonly IDataService _dataService;
        private readonly Data _data;

        public StatisticsManager(IDataService dataService, StatisticsInc onInc)
        {
            _dataService = dataService;
            _data = dataService.GetObject<Data>(Key) ?? new Data();

            onInc.Listen(OnInc);
        }

        public int Get(string key)
        {
            var entry = GetGlobalEntry(key);
            return entry == null ? 0 : entry.Count;
        }

        public StatisticsEntry GetGlobalEntry(string key)
        {
            return _data.Entries.Find(x => x.Key == key);
        }

        public StatisticsEntry GetLocalEntry(string key)
        {
            // An unknown key gives a fresh zero entry that is not added to the list.
            return GetGlobalEntry(key) ?? new StatisticsEntry { Key = key };
        }

        public void ClearLocal()
        {
            foreach (var entry in _data.Entries)
            {
                // Count is kept: after two increments and ClearLocal an entry has Count 2 and
                // Total 0.
                entry.Total = 0;
            }

            _dataService.SetObject(Key, _data);
        }

        private void OnInc(string key)
        {
            var entry = GetGlobalEntry(key);
            if (entry == null)
            {
                entry = new StatisticsEntry { Key = key };
                _data.Entries.Add(entry);
            }

            entry.Count += 1;
            entry.Total += 1;
            _dataService.SetObject(Key, _data);
        }

        [Serializable]
        private class Data
        {
            public List<StatisticsEntry> Entries = new List<StatisticsEntry>();
        }
    }
}
