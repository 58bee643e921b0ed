using System;
using System.Collections.Generic;

namespace WinVWInsideSdkIF_pelvilia
{
   /// <summary>
   /// mode timing description format.
   /// </summary>

   public class VMode
   {
        public string mode_name;

        public int    HTotal;  /* Active W + Front Porch + Sync + Back Porch = total W*/
        public int    W;
        public int    horizontal_sync_start; /* = active W + front porch */
        public int    horizontal_sync_width;
        public Char   horizontal_sync_polarity;

        public int    VTotal;  /* =active H + front porch + vsync + backporch = total H */
        public int    H;
        public int    vertical_sync_start;  /* = active H + front porch */
        public int    vertical_sync_height;
        public Char   vertical_sync_polarity;

        public int    PixelClk;    /* calculated pixel clock = HTotal * VTotal * refresh Rate */
        public int    horizontal_frequency;
        public int    Rfrt; /*refresh rate*/
        public Char   clock_phase_polarity;
   };


   public class ModeList
   {
        public List<VMode> vModes = new List<VMode>();

        public ModeList(VMode[] modelist)
        {
            foreach (VMode i in modelist)
            {
                 vModes.Add(i);
            }
        }
        /// <summary>
        /// The rate is rounded to the nearest whole number, e.g. 148500000 / (2200 * 1125) = 60 and
        /// 25175000 / (800 * 525) = 59.94 gives 60; a zero HTotal or VTotal throws
        /// DivideByZeroException.
        /// </summary>
        private void adjustModeSM768(ref VMode vmode)
        {  
             // adjust Rfrt with given pixel clock and totals
             int total = vmode.HTotal * vmode.VTotal;
             vmode.Rfrt = (vmode.PixelClk + total / 2) / total;
             
        }
        /// <summary>
        /// Matches the first table entry with the same W, H and Rfrt, copies its totals and clock
        /// into vmode, and works Rfrt out again from them; returns that index, or -1 if none
        /// matches.
        /// </summary>
        private Int32 createVPortMode(ref VMode vmode)
        {  
           Int32 i;
           for (i = 0; i<vModes.Count; i++)
           {
              if  ((vModes[i].W == vmode.W)
                     &&(vModes[i].H == vmode.H)
                     &&(vModes[i].Rfrt == vmode.Rfrt)) 
              { 
                 vmode.HTotal = vModes[i].HTotal;
                 vmode.VTotal = vModes[i].VTotal;
                 vmode.PixelClk = vModes[i].PixelClk;
                 adjustModeSM768(ref vmode);
                 return i;
              }
           }
           return -1;   
        }
        
        /// <summary>
        /// The requested size is the panel size times the split count, e.g. 1920x1080 with splitX 2
        /// and splitY 1 looks up 3840x1080; returns null when no table entry matches.
        /// </summary>
        public VMode getVMode(Int32 pnlW, Int32 pnlH, double rfrt, Int32 splitX, Int32 splitY)
        {
            VMode vmode = new VMode();
            vmode.W = pnlW * splitX;
            vmode.H = pnlH * splitY;
            // Convert.ToInt32 rounds to the nearest even integer at .5, so 59.94 looks up 60.
            vmode.Rfrt = Convert.ToInt32(rfrt);
            // create the standard VPort mode
            if (createVPortMode(ref vmode) != -1)
            {
                return vmode;
            }
            return null;
        }
        
        /// <summary>
        /// Returns the index of an existing mode with the same timing, or appends a new one and
        /// returns its index.
        /// </summary>
        public Int32 addUserMode(Int32 modeW, Int32 modeH, double rfrt, double pClk, Int32 HTotal, Int32 VTotal, Int32 activeStart)
        {
            Int32 i;
            for (i = 0; i< vModes.Count; i++)
            {
                // rfrt and pClk are rounded as they are when stored, so 59.94 matches a stored 60.
                if ((vModes[i].W == modeW)
                    &&(vModes[i].H == modeH)
                    &&(vModes[i].Rfrt == Convert.ToInt32(rfrt))
                    &&(vModes[i].PixelClk == Convert.ToInt32(pClk))
                    &&(vModes[i].HTotal == HTotal)
                    &&(vModes[i].VTotal == VTotal))
                {
                    return i;
                }
            }
            // create the mode with the given timing
            VMode vmode = new VMode();
            vmode.W = modeW;
            vmode.H = modeH;
            vmode.Rfrt = Convert.ToInt32(rfrt);
            vmode.PixelClk = Convert.ToInt32(pClk);
            vmode.HTotal = HTotal;
            vmode.VTotal = VTotal;
            vModes.Add(vmode);
            return (vModes.Count - 1);
        }    
   
   } // End of class ModeList

} // End of namespace
