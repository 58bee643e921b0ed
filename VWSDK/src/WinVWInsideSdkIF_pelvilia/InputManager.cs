using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace WinVWInsideSdkIF_pelvilia
{
    /// <summary>
    /// One input source configured on a server. type and inputParam are fields, so callers set
    /// their members in place.
    /// </summary>
    public class SollavikVWInput
    {
        public string serverName;
        public string Name;
        public string description;
        public int inputIndex;
        public int state;
        public INPUT_TYPE type;
        public VW_INPUT_PARAM inputParam;
        public SMIVW_OWNER Owner;

        /// <summary>
        /// Loads the picture, scales it to the input's canvas size and sends it as packed RGB
        /// bytes (3 per pixel, rows top to bottom) to the server with SetInputSourceData.
        /// </summary>
        public void SendInputImage(string path)
        {
            int width = inputParam.canvasWidth;
            int height = inputParam.canvasHeight;
            byte[] data = new byte[width * height * 3];

            using (Image picture = Image.FromFile(path))
            using (Bitmap canvas = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(canvas))
                {
                    g.DrawImage(picture, 0, 0, width, height);
                }

                // A 24-bit bitmap keeps each pixel as B, G, R and pads each row to its stride.
                BitmapData bits = canvas.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] row = new byte[width * 3];
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(IntPtr.Add(bits.Scan0, y * bits.Stride), row, 0, row.Length);
                    for (int x = 0; x < width; x++)
                    {
                        int d = (y * width + x) * 3;
                        data[d] = row[x * 3 + 2];
                        data[d + 1] = row[x * 3 + 1];
                        data[d + 2] = row[x * 3];
                    }
                }
                canvas.UnlockBits(bits);
            }

            SollavikVWAPI.SetInputSourceData(serverName, Name, data, data.Length);
        }
    }

    public class SollavikOvelrayContent
    {
        public string serverName;
        public string overlayName;
        public string overlaydescription;
        public int overlayIndex;
        public int state;
        public OVERLAY_CONTENT_PARAM overlayParam;
    }

    /// <summary>
    /// The inputs of one wall, with their names kept in inputnamelist.
    /// </summary>
    public class VWInputManager
    {
        public List<SollavikVWInput> inputlist = new List<SollavikVWInput>();
        public List<string> inputnamelist = new List<string>();

        public void AddInput(SollavikVWInput input)
        {
            inputlist.Add(input);
            inputnamelist.Add(input.Name);
        }

        public void RemoveInput(string inputName)
        {
            inputlist.RemoveAll(e => e.Name == inputName);
            inputnamelist.RemoveAll(e => e == inputName);
        }

        /// <summary>
        /// Returns null when no input has this name.
        /// </summary>
        public SollavikVWInput getVWInputByInputName(string inputName)
        {
            return inputlist.Find(e => e.Name == inputName);
        }

        /// <summary>
        /// Returns the name of the input with this index, or null when there is none.
        /// </summary>
        public string getInputNameByIndex(int inputIndex)
        {
            SollavikVWInput input = inputlist.Find(e => e.inputIndex == inputIndex);
            return (input != null) ? input.Name : null;
        }

        public void setInputState(string inputName, StreamState state)
        {
            SollavikVWInput input = getVWInputByInputName(inputName);
            if (input != null)
            {
                input.state = (int)state;
            }
        }

        public void updateInputNameList()
        {
            inputnamelist.Clear();
            foreach (SollavikVWInput input in inputlist)
            {
                inputnamelist.Add(input.Name);
            }
        }
    }

    /// <summary>
    /// The overlay contents of one wall, with their names kept in overlaynamelist.
    /// </summary>
    public class VWOverlayManager
    {
        public List<SollavikOvelrayContent> overlaycontentlist = new List<SollavikOvelrayContent>();
        public List<string> overlaynamelist = new List<string>();

        public void AddOverlay(SollavikOvelrayContent overlay)
        {
            overlaycontentlist.Add(overlay);
            overlaynamelist.Add(overlay.overlayName);
        }

        public void UpdateOverlayNameList()
        {
            overlaynamelist.Clear();
            foreach (SollavikOvelrayContent overlay in overlaycontentlist)
            {
                overlaynamelist.Add(overlay.overlayName);
            }
        }
    }
}
