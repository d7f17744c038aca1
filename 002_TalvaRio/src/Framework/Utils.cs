/*
 * Formatting and storage helpers. floatForm rounds to at most two decimals with ICU DecimalFormat,
 * bytesToHuman scales a byte count by powers of 1024, and freeMemory reports the available bytes
 * on the data partition.
 */
using System;
using Android.OS;
using Android.Icu.Text;

namespace TalvaRio.Framework {
    public class Utils {

        public static String floatForm(double d) {
            return new DecimalFormat("#.##").Format(d);
        }

        public static String bytesToHuman(long size) {
            long Kb = 1 * 1024;
            long Mb = Kb * 1024;
            long Gb = Mb * 1024;
            long Tb = Gb * 1024;
            long Pb = Tb * 1024;
            long Eb = Pb * 1024;

            // For example, 500 gives "500 byte" and 1536 gives "1.5 KB"; negative sizes also take
            // this byte branch.
            if (size < Kb) return floatForm(size) + " byte";
            if (size >= Kb && size < Mb) return floatForm((double)size / Kb) + " KB";
            if (size >= Mb && size < Gb) return floatForm((double)size / Mb) + " MB";
            if (size >= Gb && size < Tb) return floatForm((double)size / Gb) + " GB";
            if (size >= Tb && size < Pb) return floatForm((double)size / Tb) + " TB";
            if (size >= Pb && size < Eb) return floatForm((double)size / Pb) + " PB";
            if (size >= Eb) return floatForm((double)size / Eb) + " EB";

            return "???";
        }

        public long freeMemory() {
            var stat = new StatFs(Android.OS.Environment.DataDirectory.AbsolutePath);
            // Available bytes are the count of free blocks multiplied by the block size.
            return stat.AvailableBlocksLong * stat.BlockSizeLong;
        }
    }
}
