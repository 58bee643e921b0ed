using System;
using System.Collections.Generic;
using WinVWInsideSdkIF_pelvilia;

namespace ContentParser
{
    /// <summary>
    /// One port of a device box as the device catalogue describes it.
    /// </summary>
    public class portDescriptor
    {
        public int groupID;
        public int boardType;
        public int boxIndex;
        public int portInboxIndex;
        public int hResolution;
        public int vResolution;
        public int refRate;
        public int splitRows;
        public int splitCols;
        public int state;
        // VWall copies exactly 256 bytes from here.
        public byte[] edidBin = new byte[256];
    }

    public class boxDescriptor
    {
        public int groupID;
        public int boardType;
        public List<portDescriptor> portList = new List<portDescriptor>();
    }

    public class deviceDescriptor
    {
        public string DeviceName;
        public List<boxDescriptor> boxList = new List<boxDescriptor>();
    }

    /// <summary>
    /// Reads the device catalogue (VW_CONST_STRING.VW_DEVICE_CONFIGURE_FILE_NAME) in its constructor.
    /// Section [DEVICE]: "DEVICE=name" starts a device, "BOX=groupID,boardType" adds a box to it and
    /// "PORT=groupID,boardType,boxIndex,portInboxIndex,hResolution,vResolution,refRate,splitRows,
    /// splitCols,state" adds a port to the last box (its EDID stays zero). A missing file, or a
    /// section of another version, leaves deviceList empty.
    /// </summary>
    public class DeviceCfgParser
    {
        public List<deviceDescriptor> deviceList = new List<deviceDescriptor>();
        private string fileVersion = "";

        public DeviceCfgParser()
        {
            List<KeyValuePair<string, string>> items = CfgFile.readSection(
                VW_CONST_STRING.VW_DEVICE_CONFIGURE_FILE_NAME, "DEVICE", out fileVersion);
            if (items == null || fileVersion != VW_CONST_STRING.VW_DEVICE_CONFIGURE_FILE_VERSION)
            {
                return;
            }
            deviceDescriptor device = null;
            boxDescriptor box = null;
            foreach (KeyValuePair<string, string> item in items)
            {
                if (item.Key == "DEVICE")
                {
                    device = new deviceDescriptor();
                    device.DeviceName = item.Value.Trim();
                    deviceList.Add(device);
                }
                else if (item.Key == "BOX")
                {
                    string[] f = CfgFile.fields(item.Value, 2);
                    box = new boxDescriptor();
                    box.groupID = CfgFile.toInt(f[0]);
                    box.boardType = CfgFile.toInt(f[1]);
                    device.boxList.Add(box);
                }
                else if (item.Key == "PORT")
                {
                    string[] f = CfgFile.fields(item.Value, 10);
                    portDescriptor port = new portDescriptor();
                    port.groupID = CfgFile.toInt(f[0]);
                    port.boardType = CfgFile.toInt(f[1]);
                    port.boxIndex = CfgFile.toInt(f[2]);
                    port.portInboxIndex = CfgFile.toInt(f[3]);
                    port.hResolution = CfgFile.toInt(f[4]);
                    port.vResolution = CfgFile.toInt(f[5]);
                    port.refRate = CfgFile.toInt(f[6]);
                    port.splitRows = CfgFile.toInt(f[7]);
                    port.splitCols = CfgFile.toInt(f[8]);
                    port.state = CfgFile.toInt(f[9]);
                    box.portList.Add(port);
                }
            }
        }

        /// <summary>
        /// SMIVW_SUCCESS when the catalogue's version equals VW_DEVICE_CONFIGURE_FILE_VERSION;
        /// a missing file or section counts as not matching.
        /// </summary>
        public VWSDKError.VW_RETURN checkDeviceConfigFileVersion()
        {
            if (fileVersion == VW_CONST_STRING.VW_DEVICE_CONFIGURE_FILE_VERSION)
            {
                return VWSDKError.VW_RETURN.SMIVW_SUCCESS;
            }
            return VWSDKError.VW_RETURN.SMIVW_DEVICE_CONFIGURE_FILE_VERSION_NOT_MATCH;
        }
    }
}
