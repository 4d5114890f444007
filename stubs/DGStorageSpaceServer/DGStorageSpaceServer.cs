// Stand-in for the missing remote DGStorageSpaceServer (endpoint "DGStorageSpaceServer"): only the members that
// ServerCallAgent calls. Storage spaces are kept in the server's database (StandInStore); the global ranges are
// those the DOM models stored by DOMDataServer name (GlobalRangeID, with the model's range), and a global range's
// coordinate system is the one CoordSystemServer keeps under the same ID.
using System;
using System.Collections.Generic;
using TALDANEX.Entities.DataModel;

namespace TALDANEX.Server.SubServers
{
    public class DGStorageSpaceServer : SubServer, IDGStorageSpaceServer
    {
        private const string KIND = "StorageSpace";

        public DGStorageSpace CreateStorageSpace(string name)
        {
            DGStorageSpace space = new DGStorageSpace();
            space.ID = Guid.NewGuid().ToString("B");
            space.Name = name;
            StandInStore.Put(KIND, space.ID, null, name, space);
            return space;
        }

        public DGGlobalRange[] GetGlobalRange()
        {
            List<DGGlobalRange> ranges = new List<DGGlobalRange>();
            foreach (DOMModel model in StandInStore.List<DOMModel>(DOMDataServer.KIND_MODEL, null, null))
            {
                if (string.IsNullOrEmpty(model.GlobalRangeID) || ranges.Exists(delegate(DGGlobalRange r) { return r.ID == model.GlobalRangeID; }))
                    continue;
                DGGlobalRange range = new DGGlobalRange();
                range.ID = model.GlobalRangeID;
                range.Name = model.Alias;
                range.Range = model.ModelRange;
                ranges.Add(range);
            }
            return ranges.ToArray();
        }

        public DGStorageSpace[] ReadAllStorageSpace()
        {
            return StandInStore.List<DGStorageSpace>(KIND, null, null).ToArray();
        }

        public bool RemoveStorageSpace(string id)
        {
            return StandInStore.Remove(KIND, "ID", id);
        }

        public bool UpdateStorageSpace(DGStorageSpace dgStorageSpace)
        {
            if (!StandInStore.Exists(KIND, dgStorageSpace.ID))
                return false;
            StandInStore.Put(KIND, dgStorageSpace.ID, null, dgStorageSpace.Name, dgStorageSpace);
            return true;
        }

        public string GetCoordSystem(string GlobalRangeID)
        {
            return new CoordSystemServer().QueryCoordSysData(GlobalRangeID);
        }
    }
}
