/*
 * Holds a unit's setup items as typed objects, moves their values to and from the workstation, and
 * writes a readable HTML report of them. The constructor creates every item with its item number
 * and registers it in one dictionary, so the public properties and the dictionary hold the same
 * objects. Get downloads all setup packets through GetConfiguration and copies each packet into
 * the item with the matching number. Set hands every registered item to SetConfiguration, which
 * uploads number/value pairs. SaveToHtml only reads the current item values, so it reports
 * whatever the last Get loaded or the construction values.
 */
using VELSATEC.Communication;
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VELSATEC.ToolBox
{
    /// <summary>
    /// Each instance has its own set of items, but the request packets below are static and shared
    /// by all instances and calls.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Maps an item number to the item object that a property also exposes. Get and Set use
        /// only this map, so an item that is not added here is neither downloaded nor uploaded.
        /// </summary>
        private Dictionary<int, ConfigurationItem> configurationItems;

        /// <summary>
        /// Becomes true only after a Get that read the unit.
        /// </summary>
        public bool IsInitialized { get; private set; }

        public IntegerRangeConfigurationItem CupFillerSeconds { get; private set; }
        public IntegerRangeConfigurationItem FlushS { get; private set; }

        /// <summary>
        /// The clock items and the service date items are registered, so Get and Set include them,
        /// but SaveToHtml prints none of them.
        /// </summary>
        public IntegerRangeConfigurationItem Minute { get; private set; }
        public IntegerRangeConfigurationItem Hour { get; private set; }
        public IntegerRangeConfigurationItem Day { get; private set; }
        public IntegerRangeConfigurationItem Month { get; private set; }
        public IntegerRangeConfigurationItem Year { get; private set; }

        public IntegerRangeConfigurationItem ServiceDay { get; private set; }
        public IntegerRangeConfigurationItem ServiceMonth { get; private set; }
        public IntegerRangeConfigurationItem ServiceYear { get; private set; }

        /// <summary>
        /// The constructor never assigns Pump, and it is not in configurationItems, so Get and Set
        /// never touch it and it stays null.
        /// </summary>
        public ChoicesConfigurationItem Pump { get; private set; }
        public ChoicesConfigurationItem Light { get; private set; }
        public ChoicesConfigurationItem Sound { get; private set; }
        public ChoicesConfigurationItem Suction101 { get; private set; }
        public ChoicesConfigurationItem Flow20 { get; private set; }
        public ChoicesConfigurationItem ScalerType { get; private set; }
        public ChoicesConfigurationItem FlushCh { get; private set; }
        public ChoicesConfigurationItem FlushCf { get; private set; }
        public ChoicesConfigurationItem LampCh { get; private set; }
        public ChoicesConfigurationItem LampPd { get; private set; }
        public ChoicesConfigurationItem WaterClean { get; private set; }
        public ChoicesConfigurationItem SuctionClean { get; private set; }
        public ChoicesConfigurationItem CuspidorClean { get; private set; }
        public ChoicesConfigurationItem RinseIsZero { get; private set; }

        public IntegerRangeConfigurationItem MicroMotorLevel3 { get; private set; }
        public IntegerRangeConfigurationItem MicroMotorLevel2 { get; private set; }
        public IntegerRangeConfigurationItem MicroMotorLevel1 { get; private set; }
        public IntegerRangeConfigurationItem MicroMotorWaterLevel3 { get; private set; }
        public IntegerRangeConfigurationItem MicroMotorWaterLevel2 { get; private set; }
        public IntegerRangeConfigurationItem MicroMotorWaterLevel1 { get; private set; }
        public IntegerRangeConfigurationItem MicroMotorAir { get; private set; }
        public ChoicesConfigurationItem MicroMotorChip { get; private set; }
        public ChoicesConfigurationItem MicroMotorFourStates { get; private set; }
        public IntegerRangeConfigurationItem TurbineLevel3 { get; private set; }
        public IntegerRangeConfigurationItem TurbineLevel2 { get; private set; }
        public IntegerRangeConfigurationItem TurbineLevel1 { get; private set; }
        public IntegerRangeConfigurationItem TurbineWaterLevel3 { get; private set; }
        public IntegerRangeConfigurationItem TurbineWaterLevel2 { get; private set; }
        public IntegerRangeConfigurationItem TurbineWaterLevel1 { get; private set; }
        public IntegerRangeConfigurationItem TurbineAir { get; private set; }
        public ChoicesConfigurationItem TurbineChip { get; private set; }
        public IntegerRangeConfigurationItem ScalerLevel3 { get; private set; }
        public IntegerRangeConfigurationItem ScalerLevel2 { get; private set; }
        public IntegerRangeConfigurationItem ScalerLevel1 { get; private set; }
        public IntegerRangeConfigurationItem ScalerWaterLevel3 { get; private set; }
        public IntegerRangeConfigurationItem ScalerWaterLevel2 { get; private set; }
        public IntegerRangeConfigurationItem ScalerWaterLevel1 { get; private set; }
        public IntegerRangeConfigurationItem LampTime3 { get; private set; }
        public IntegerRangeConfigurationItem LampTime2 { get; private set; }
        public IntegerRangeConfigurationItem LampTime1 { get; private set; }
        public ChoicesConfigurationItem LampSound { get; private set; }
        public IntegerRangeConfigurationItem LampSoftStart { get; private set; }

        /// <summary>
        /// Osseo levels are numbered the other way round from the other groups: OsseoLevel1 is item
        /// 94 and OsseoLevel3 is item 96, while MicroMotorLevel3 is item 20 and MicroMotorLevel1 is
        /// item 22.
        /// </summary>
        public IntegerRangeConfigurationItem OsseoLevel3 { get; private set; }
        public IntegerRangeConfigurationItem OsseoLevel2 { get; private set; }
        public IntegerRangeConfigurationItem OsseoLevel1 { get; private set; }

        public IntegerRangeConfigurationItem OsseoWaterLevel3 { get; private set; }
        public IntegerRangeConfigurationItem OsseoWaterLevel2 { get; private set; }
        public IntegerRangeConfigurationItem OsseoWaterLevel1 { get; private set; }

        public ChoicesConfigurationItem PcbSuspension1 { get; private set; }
        public ChoicesConfigurationItem PcbSuspension2 { get; private set; }
        public ChoicesConfigurationItem PcbSuspension3 { get; private set; }
        public ChoicesConfigurationItem PcbSuspension4 { get; private set; }
        public ChoicesConfigurationItem PcbSuspension5 { get; private set; }
        public ChoicesConfigurationItem PcbSuspension6 { get; private set; }



        /// <summary>
        /// Asks the user for a file name and writes six HTML tables of label/value cells from the
        /// current item values. It sends nothing to the unit, so the report reflects memory, not
        /// the device. Any failure while opening or writing is shown in a message box rather than
        /// thrown.
        /// </summary>
        public void SaveToHtml()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "HTML document|*html";
            dialog.Title = "Save configuration";

            // Cancelling or closing the dialog ends the method before any file is created.
            if (dialog.ShowDialog() != DialogResult.OK) return;

            Stream stream = null;
            StreamWriter writer = null;
            try
            {
                // The extension check is case-sensitive: "report" becomes "report.html",
                // "report.html" is kept, but "report.HTML" becomes "report.HTML.html".
                // FileMode.Create overwrites an existing file.
                stream = File.Open(dialog.FileName.EndsWith(".html") ? dialog.FileName : dialog.FileName + ".html", FileMode.Create);
                writer = new StreamWriter(stream);

                writer.WriteLine("<HTML><BODY>");

                writer.WriteLine("<h3>GENERAL</h3>");
                writer.WriteLine("<TABLE WIDTH=550>");
                writer.WriteLine("<TR>");
                // Every row of this table holds three label/value pairs; the rows are filled
                // across, so the columns group related settings.
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Cup/s", CupFillerSeconds.GetValueAsString());
                // Pump is null here, so the pump cell is written empty. The other items are
                // created by the constructor and are not checked.
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Pump", Pump == null ? "" : Pump.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Scaler type", ScalerType.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Flush/s", FlushS.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Suc 1.01", Suction101.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Water clean", WaterClean.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Flush/ch", FlushCh.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Flow 2.0", Flow20.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Suction clean", SuctionClean.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Flush/cf", FlushCf.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Sound", Sound.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Cuspidor clean", CuspidorClean.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Lamp/ch", LampCh.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Light", Light.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Rinse = 0", RinseIsZero.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Lamp/pd", LampPd.GetValueAsString());
                // Empty cell pairs pad the last row to the same three pairs as the rows above.
                writer.WriteLine("<TD></TD><TD></TD>");
                writer.WriteLine("<TD></TD><TD></TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("</TABLE>");

                writer.WriteLine("<h3>MICRO MOTOR</h3>");
                writer.WriteLine("<TABLE WIDTH=550>");
                writer.WriteLine("<TR>");
                // The header row puts a bold caption in each label cell and leaves the value cells
                // empty.
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Speed levels</b>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Water levels</b>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Other</b>");

                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 3", MicroMotorLevel3.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 3", MicroMotorWaterLevel3.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Air", MicroMotorAir.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 2", MicroMotorLevel2.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 2", MicroMotorWaterLevel2.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Chip blow", MicroMotorChip.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 1", MicroMotorLevel1.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 1", MicroMotorWaterLevel1.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "4 states", MicroMotorFourStates.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("</TABLE>");

                writer.WriteLine("<h3>TURBINE</h3>");
                writer.WriteLine("<TABLE WIDTH=550>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Speed levels</b>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Water levels</b>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Other</b>");

                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 3", TurbineLevel3.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 3", TurbineWaterLevel3.GetValueAsString());
                // Air and chip blow share the right-hand column with the three speed/water rows,
                // so the third row has an empty pair.
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Air", TurbineAir.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 2", TurbineLevel2.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 2", TurbineWaterLevel2.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Chip blow", TurbineChip.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 1", TurbineLevel1.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 1", TurbineWaterLevel1.GetValueAsString());
                writer.WriteLine("<TD></TD><TD></TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("</TABLE>");

                writer.WriteLine("<h3>SCALER</h3>");
                writer.WriteLine("<TABLE WIDTH=550>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Power levels</b>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Water levels</b>");
                writer.WriteLine("<TD></TD><TD></TD>");

                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 3", ScalerLevel3.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 3", ScalerWaterLevel3.GetValueAsString());
                writer.WriteLine("<TD></TD><TD></TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 2", ScalerLevel2.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 2", ScalerWaterLevel2.GetValueAsString());
                writer.WriteLine("<TD></TD><TD></TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 1", ScalerLevel1.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 1", ScalerWaterLevel1.GetValueAsString());
                writer.WriteLine("<TD></TD><TD></TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("</TABLE>");

                writer.WriteLine("<h3>LC LAMP</h3>");
                writer.WriteLine("<TABLE WIDTH=550>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>ExposureTime</b>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Other</b>");
                // Non-breaking spaces keep these padding cells from collapsing, unlike the plain
                // empty cells in the earlier tables.
                writer.WriteLine("<TD>&nbsp; </TD><TD>&nbsp; </TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                // Exposure time rows run from level 3 down to level 1, as in the other tables.
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 3", LampTime3.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Sound", LampSound.GetValueAsString());
                writer.WriteLine("<TD>&nbsp; </TD><TD>&nbsp; </TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 2", LampTime2.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Soft start", LampSoftStart.GetValueAsString());
                writer.WriteLine("<TD>&nbsp; </TD><TD>&nbsp; </TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 1", LampTime1.GetValueAsString());
                writer.WriteLine("<TD>&nbsp; </TD><TD>&nbsp; </TD>");
                writer.WriteLine("<TD>&nbsp; </TD><TD>&nbsp; </TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("</TABLE>");

                writer.WriteLine("<h3>DRALAVEX OSSEO</h3>");
                writer.WriteLine("<TABLE WIDTH=550>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Speed levels</b>");
                writer.WriteLine("<TD>{0}</TD><TD></TD>", "<b>Water levels</b>");
                writer.WriteLine("<TD>&nbsp; </TD><TD>&nbsp; </TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                // The first row shows level 3, which is item 96, the highest of the three Osseo
                // speed numbers.
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 3", OsseoLevel3.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 3", OsseoWaterLevel3.GetValueAsString());
                writer.WriteLine("<TD>&nbsp; </TD><TD>&nbsp; </TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 2", OsseoLevel2.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 2", OsseoWaterLevel2.GetValueAsString());
                writer.WriteLine("<TD>&nbsp; </TD><TD>&nbsp; </TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 1", OsseoLevel1.GetValueAsString());
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Level 1", OsseoWaterLevel1.GetValueAsString());
                writer.WriteLine("<TD>&nbsp; </TD><TD>&nbsp; </TD>");
                writer.WriteLine("</TR>");
                writer.WriteLine("</TABLE>");

                // Suspension positions are listed one pair per row instead of three per row.
                writer.WriteLine("<h3>SUSPENSIONS</h3>");
                writer.WriteLine("<TABLE WIDTH=550>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Position 1", PcbSuspension1.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Position 2", PcbSuspension2.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Position 3", PcbSuspension3.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Position 4", PcbSuspension4.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Position 5", PcbSuspension5.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("<TR>");
                writer.WriteLine("<TD>{0}</TD><TD>{1}</TD>", "Position 6", PcbSuspension6.GetValueAsString());
                writer.WriteLine("</TR>");
                writer.WriteLine("</TABLE>");

                writer.WriteLine("</BODY></HTML>");
            }
            catch (Exception ex)
            {
                // Only the exception message is shown; the partly written file is left on disk.
                MessageBox.Show(String.Format("Error saving file ({0})", ex.Message));
            }
            finally
            {
                // The writer is closed first so its buffered text reaches the file. If the writer
                // was never created, the second check still closes an opened stream, and closing
                // an already-closed stream has no effect.
                if (writer != null) writer.Close();
                if (stream != null) stream.Close();
            }
        }

        /// <summary>
        /// Item ids that Get drops from the download before matching. None of these numbers is
        /// registered in the constructor, so dropping them changes no item; it only keeps them out
        /// of the "Missing" list that Get prints. The same number can appear more than once here;
        /// Get then queues it once per occurrence.
        /// </summary>
        int[] suspensionSpecificConfigurationItemIds = { 29,30,31,32,33,34,35,36,37,38,39,40,106,107,108,109,110,110,
                                                           49,50,51,52,53,54,55,56,57,58,59,60,61,62,63,64,65,66,
                                                           35,36,37,38,39,40,100,101,102,103,104,105,118,119,120,121,122,123,
                                                           112,113,114,115,116,117,77,78,79,80,81,82
                                                       };


        /// <summary>
        /// Index in a received packet's bytes where the item data starts, passed to CopyFromPacket.
        /// It is the same index at which SetConfiguration writes the item number.
        /// </summary>
        readonly int CFG_ITEM_DATA_OFFSET = 4;

        /// <summary>
        /// Creates each item with its fixed number and registers it under that number.
        /// Dictionary.Add throws on a repeated key, so a new item must use a number not already
        /// registered here.
        /// </summary>
        public Configuration()
        {
            configurationItems = new Dictionary<int, ConfigurationItem>();

            // For example, CupFillerSeconds is item 1, so configurationItems[1] is the same object
            // as the property.
            CupFillerSeconds = new IntegerRangeConfigurationItem(1);
            configurationItems.Add(CupFillerSeconds.Number, CupFillerSeconds);

            FlushS = new IntegerRangeConfigurationItem(2);
            configurationItems.Add(FlushS.Number, FlushS);

            Minute = new IntegerRangeConfigurationItem(87);
            configurationItems.Add(Minute.Number, Minute);

            // Hour is item 86 and Minute item 87, so the clock numbers do not follow the order in
            // which these items are created.
            Hour = new IntegerRangeConfigurationItem(86);
            configurationItems.Add(Hour.Number, Hour);

            Day = new IntegerRangeConfigurationItem(88);
            configurationItems.Add(Day.Number, Day);

            Month = new IntegerRangeConfigurationItem(89);
            configurationItems.Add(Month.Number, Month);

            Year = new IntegerRangeConfigurationItem(90);
            configurationItems.Add(Year.Number, Year);

            ServiceDay = new IntegerRangeConfigurationItem(9);
            configurationItems.Add(ServiceDay.Number, ServiceDay);

            ServiceMonth = new IntegerRangeConfigurationItem(10);
            configurationItems.Add(ServiceMonth.Number, ServiceMonth);

            ServiceYear = new IntegerRangeConfigurationItem(11);
            configurationItems.Add(ServiceYear.Number, ServiceYear);

            FlushCf = new ChoicesConfigurationItem(4);
            configurationItems.Add(FlushCf.Number, FlushCf);

            FlushCh = new ChoicesConfigurationItem(3);
            configurationItems.Add(FlushCh.Number, FlushCh);

            LampCh = new ChoicesConfigurationItem(5);
            configurationItems.Add(LampCh.Number, LampCh);

            LampPd = new ChoicesConfigurationItem(6);
            configurationItems.Add(LampPd.Number, LampPd);

            Light = new ChoicesConfigurationItem(7);
            configurationItems.Add(Light.Number, Light);

            Sound = new ChoicesConfigurationItem(8);
            configurationItems.Add(Sound.Number, Sound);

            RinseIsZero = new ChoicesConfigurationItem(19);
            configurationItems.Add(RinseIsZero.Number, RinseIsZero);

            Suction101 = new ChoicesConfigurationItem(12);
            configurationItems.Add(Suction101.Number, Suction101);

            Flow20 = new ChoicesConfigurationItem(13);
            configurationItems.Add(Flow20.Number, Flow20);

            ScalerType = new ChoicesConfigurationItem(14);
            configurationItems.Add(ScalerType.Number, ScalerType);

            WaterClean = new ChoicesConfigurationItem(15);
            configurationItems.Add(WaterClean.Number, WaterClean);

            SuctionClean = new ChoicesConfigurationItem(16);
            configurationItems.Add(SuctionClean.Number, SuctionClean);

            CuspidorClean = new ChoicesConfigurationItem(17);
            configurationItems.Add(CuspidorClean.Number, CuspidorClean);

            MicroMotorLevel3 = new IntegerRangeConfigurationItem(20);
            configurationItems.Add(MicroMotorLevel3.Number, MicroMotorLevel3);

            MicroMotorLevel2 = new IntegerRangeConfigurationItem(21);
            configurationItems.Add(MicroMotorLevel2.Number, MicroMotorLevel2);

            MicroMotorLevel1 = new IntegerRangeConfigurationItem(22);
            configurationItems.Add(MicroMotorLevel1.Number, MicroMotorLevel1);

            MicroMotorWaterLevel3 = new IntegerRangeConfigurationItem(23);
            configurationItems.Add(MicroMotorWaterLevel3.Number, MicroMotorWaterLevel3);

            MicroMotorWaterLevel2 = new IntegerRangeConfigurationItem(24);
            configurationItems.Add(MicroMotorWaterLevel2.Number, MicroMotorWaterLevel2);

            MicroMotorWaterLevel1 = new IntegerRangeConfigurationItem(25);
            configurationItems.Add(MicroMotorWaterLevel1.Number, MicroMotorWaterLevel1);

            MicroMotorAir = new IntegerRangeConfigurationItem(26);
            configurationItems.Add(MicroMotorAir.Number, MicroMotorAir);

            MicroMotorChip = new ChoicesConfigurationItem(27);
            configurationItems.Add(MicroMotorChip.Number, MicroMotorChip);

            MicroMotorFourStates = new ChoicesConfigurationItem(28);
            configurationItems.Add(MicroMotorFourStates.Number, MicroMotorFourStates);

            TurbineLevel3 = new IntegerRangeConfigurationItem(41);
            configurationItems.Add(TurbineLevel3.Number, TurbineLevel3);

            TurbineLevel2 = new IntegerRangeConfigurationItem(42);
            configurationItems.Add(TurbineLevel2.Number, TurbineLevel2);

            TurbineLevel1 = new IntegerRangeConfigurationItem(43);
            configurationItems.Add(TurbineLevel1.Number, TurbineLevel1);

            TurbineWaterLevel3 = new IntegerRangeConfigurationItem(44);
            configurationItems.Add(TurbineWaterLevel3.Number, TurbineWaterLevel3);

            TurbineWaterLevel2 = new IntegerRangeConfigurationItem(45);
            configurationItems.Add(TurbineWaterLevel2.Number, TurbineWaterLevel2);

            TurbineWaterLevel1 = new IntegerRangeConfigurationItem(46);
            configurationItems.Add(TurbineWaterLevel1.Number, TurbineWaterLevel1);

            TurbineAir = new IntegerRangeConfigurationItem(47);
            configurationItems.Add(TurbineAir.Number, TurbineAir);

            TurbineChip = new ChoicesConfigurationItem(48);
            configurationItems.Add(TurbineChip.Number, TurbineChip);

            ScalerLevel3 = new IntegerRangeConfigurationItem(67);
            configurationItems.Add(ScalerLevel3.Number, ScalerLevel3);

            ScalerLevel2 = new IntegerRangeConfigurationItem(68);
            configurationItems.Add(ScalerLevel2.Number, ScalerLevel2);

            ScalerLevel1 = new IntegerRangeConfigurationItem(69);
            configurationItems.Add(ScalerLevel1.Number, ScalerLevel1);

            ScalerWaterLevel3 = new IntegerRangeConfigurationItem(70);
            configurationItems.Add(ScalerWaterLevel3.Number, ScalerWaterLevel3);

            ScalerWaterLevel2 = new IntegerRangeConfigurationItem(71);
            configurationItems.Add(ScalerWaterLevel2.Number, ScalerWaterLevel2);

            ScalerWaterLevel1 = new IntegerRangeConfigurationItem(72);
            configurationItems.Add(ScalerWaterLevel1.Number, ScalerWaterLevel1);

            LampTime3 = new IntegerRangeConfigurationItem(73);
            configurationItems.Add(LampTime3.Number, LampTime3);

            LampTime2 = new IntegerRangeConfigurationItem(74);
            configurationItems.Add(LampTime2.Number, LampTime2);

            LampTime1 = new IntegerRangeConfigurationItem(75);
            configurationItems.Add(LampTime1.Number, LampTime1);

            LampSound = new ChoicesConfigurationItem(76);
            configurationItems.Add(LampSound.Number, LampSound);

            // LampSoftStart uses item 130, apart from the other lamp items at 73 to 76.
            LampSoftStart = new IntegerRangeConfigurationItem(130);
            configurationItems.Add(LampSoftStart.Number, LampSoftStart);

            // Created in level-1-first order, so the numbers rise from 94 for level 1 to 96 for
            // level 3.
            OsseoLevel1 = new IntegerRangeConfigurationItem(94);
            configurationItems.Add(OsseoLevel1.Number, OsseoLevel1);

            OsseoLevel2 = new IntegerRangeConfigurationItem(95);
            configurationItems.Add(OsseoLevel2.Number, OsseoLevel2);

            OsseoLevel3 = new IntegerRangeConfigurationItem(96);
            configurationItems.Add(OsseoLevel3.Number, OsseoLevel3);

            OsseoWaterLevel1 = new IntegerRangeConfigurationItem(97);
            configurationItems.Add(OsseoWaterLevel1.Number, OsseoWaterLevel1);

            OsseoWaterLevel2 = new IntegerRangeConfigurationItem(98);
            configurationItems.Add(OsseoWaterLevel2.Number, OsseoWaterLevel2);

            OsseoWaterLevel3 = new IntegerRangeConfigurationItem(99);
            configurationItems.Add(OsseoWaterLevel3.Number, OsseoWaterLevel3);

            // Positions 1 to 6 map to items 124 to 129 in order.
            PcbSuspension1 = new ChoicesConfigurationItem(124);
            configurationItems.Add(PcbSuspension1.Number, PcbSuspension1);

            PcbSuspension2 = new ChoicesConfigurationItem(125);
            configurationItems.Add(PcbSuspension2.Number, PcbSuspension2);

            PcbSuspension3 = new ChoicesConfigurationItem(126);
            configurationItems.Add(PcbSuspension3.Number, PcbSuspension3);

            PcbSuspension4 = new ChoicesConfigurationItem(127);
            configurationItems.Add(PcbSuspension4.Number, PcbSuspension4);

            PcbSuspension5 = new ChoicesConfigurationItem(128);
            configurationItems.Add(PcbSuspension5.Number, PcbSuspension5);

            PcbSuspension6 = new ChoicesConfigurationItem(129);
            configurationItems.Add(PcbSuspension6.Number, PcbSuspension6);
        }

        /// <summary>
        /// Uploads every registered item. It does not look at IsInitialized, so calling it before a
        /// Get sends the values the items were constructed with.
        /// </summary>
        public void Set()
        {
            // The items go into the list in the order the dictionary enumerates them, and
            // SetConfiguration sends them in that order.
            List<ConfigurationItem> list = new List<ConfigurationItem>();

            foreach (ConfigurationItem item in configurationItems.Values)
            {
                list.Add(item);
            }

            // A failed connection, a missing answer and a rejected item all give the same "Failed"
            // message.
            if (!SetConfiguration(list))
            {
                MessageBox.Show("Failed");
            }
        }

        /// <summary>
        /// Downloads the setup data, copies each packet into the registered item with the same
        /// number, and writes diagnostics to the console. Exceptions from GetConfiguration are not
        /// caught here and pass to the caller.
        /// </summary>
        public void Get()
        {
            Dictionary<int, Xo4Packet157Bytes> receivedConfigurationItems;
            // Nothing was read when the connection failed or the first request got no answer; the
            // items keep what they had.
            if (GetConfiguration(out receivedConfigurationItems) <= 0)
            {
                MessageBox.Show("Failed");
                return;
            }

            // Dumps every received packet for diagnosis before anything is filtered or matched.
            Console.WriteLine("-------------START------------");
            foreach (int key in receivedConfigurationItems.Keys)
            {
                // A packet whose ToString throws is logged as an exception, so one bad packet does
                // not stop the rest of the dump.
                try
                {
                    Console.WriteLine("{0} = {1}", key, receivedConfigurationItems[key].ToString());
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            Console.WriteLine("--------------END-------------");

            // Keys are collected first and removed afterwards because removing from a Dictionary
            // while enumerating its Keys throws InvalidOperationException.
            List<int> deletables = new List<int>();
            foreach (int key in receivedConfigurationItems.Keys)
            {
                foreach (int number in suspensionSpecificConfigurationItemIds)
                {
                    if (number == key) deletables.Add(number);
                }
            }

            foreach (int number in deletables)
            {
                // Removing a key that is already gone returns false without throwing, so a number
                // queued twice is harmless.
                receivedConfigurationItems.Remove(number);
            }

            // Walks the registered items, not the received ones, so a received id with no item is
            // simply left over for the "Missing" report.
            List<int> remove = new List<int>();
            foreach (int key in configurationItems.Keys)
            {
                if (receivedConfigurationItems.ContainsKey(key))
                {
                    // The packet's bytes are copied into the item starting at
                    // CFG_ITEM_DATA_OFFSET; the item keeps its old value if its id did not arrive.
                    configurationItems[key].CopyFromPacket(receivedConfigurationItems[key].Bytes, CFG_ITEM_DATA_OFFSET);
                    remove.Add(key);
                }
                else
                {
                    // The colour is set back to gray after the message, not to whatever colour the
                    // console had before.
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("Could not find configuration for id '{0}'", key);
                    Console.ForegroundColor = ConsoleColor.Gray;
                }
            }

            // Matched ids are removed after the loop for the same reason as the deletables: the
            // dictionary cannot change while it is enumerated.
            foreach (int key in remove)
            {
                receivedConfigurationItems.Remove(key);
            }

            // What is left are ids the unit sent that are neither registered nor in
            // suspensionSpecificConfigurationItemIds. They are printed on one line without a line
            // break at the end.
            if (receivedConfigurationItems.Count > 0)
            {
                Console.WriteLine("Missing: ");
                foreach (int key in receivedConfigurationItems.Keys)
                {
                    Console.Write("{0} ", key);
                }
            }

            // This is set once the method reaches the end, however many items arrived.
            IsInitialized = true;
        }

        /// <summary>
        /// Fixed request packets built once and shared by every call. The get packets are never
        /// changed; SetConfiguration rewrites bytes 4 to 7 of setNextSetupDataPacket for each item,
        /// so those bytes keep the last item written.
        /// </summary>
        private static Xo4Packet157Bytes getFirstSetupDataPacket = new Xo4Packet157Bytes(new byte[] { 0x80, 0x05, 0x85 });
        private static Xo4Packet157Bytes getNextSetupDataPacket = new Xo4Packet157Bytes(new byte[] { 0x80, 0x05, 0x48 });

        private static Xo4Packet157Bytes setFirstSetupDataPacket = new Xo4Packet157Bytes(new byte[] { 0x80, 0x05, 0x86 });
        private static Xo4Packet157Bytes setNextSetupDataPacket = new Xo4Packet157Bytes(new byte[] { 0x80, 0x05, 0x07 });

        /// <summary>
        /// Opens the connection, requests the first setup packet and then the next one until a
        /// request fails, storing each packet by its item id. Returns -1 when the connection cannot
        /// be opened, 0 when the first request fails, and otherwise one more than the number of
        /// packets received. The connection is closed on every path, including exceptions.
        /// </summary>
        public static int GetConfiguration(out Dictionary<int, Xo4Packet157Bytes> configurationData)
        {
            // The out dictionary is created before anything can fail, so callers always get a
            // non-null, possibly empty, dictionary.
            configurationData = new Dictionary<int, Xo4Packet157Bytes>();

            // There is no catch: exceptions from the wait form or the connection propagate after
            // the finally block closes the connection.
            try
            {
                WaitForm.SetTitle("Downloading configuration");
                WaitForm.SetCaption("Connecting to workstation ...");

                // Returns -1 here; CloseConnection in the finally block still runs even though
                // opening failed.
                if (!Xo4Workstation.OpenConnection()) return -1;

                WaitForm.SetCaption("Downloading data ...");
                WaitForm.SetCurrentTask("");
                
                // itempkt is filled by SendAndReceive only when that call returns true.
                ConfigurationItemPacket itempkt = new ConfigurationItemPacket();
                // The first request asks for the first setup item. Each later request asks for the
                // next item, and the end of the data is detected only when a request fails after
                // its retries, using the READ_TIMEOUT and 3 arguments.
                if (!Xo4Workstation.Connection.SendAndReceive(getFirstSetupDataPacket, itempkt, Xo4Workstation.Connection.READ_TIMEOUT, 3)) return 0;

                // Trace: the first packet arrives, count is 1; the loop stores it and makes count
                // 2; if the next request fails the method returns 2. So n received packets give n
                // + 1.
                int count = 1;
                do
                {
                    // Packets are keyed by their own ItemId, so a later packet with the same id
                    // replaces an earlier one and the dictionary can hold fewer entries than
                    // packets received.
                    configurationData[itempkt.ItemId] = itempkt;
                    count++;

                    // A fresh packet object is needed each time because the previous one is now
                    // stored in the dictionary; reusing it would overwrite the stored data.
                    itempkt = new ConfigurationItemPacket();
                }
                while (Xo4Workstation.Connection.SendAndReceive(getNextSetupDataPacket, itempkt, Xo4Workstation.Connection.READ_TIMEOUT, 3));

                // The count includes the packet that failed, which is not stored.
                return count;
            }
            finally
            {
                // Runs on every return and on exceptions, so the connection is never left open by
                // this method.
                Xo4Workstation.CloseConnection();
            }

        }

        /// <summary>
        /// Uploads each item as a number/value pair and returns true only if every item is answered
        /// and acknowledged in both passes. Returns false on a failed connection, a missing reply
        /// or an unexpected reply code, stopping at the first such item. The connection is closed
        /// on every path.
        /// </summary>
        public static bool SetConfiguration(List<ConfigurationItem> items)
        {
            try
            {
                WaitForm.SetTitle("Uploading configuration");
                WaitForm.SetCaption("Connecting to workstation ...");

                // Returns false here; the finally block still calls CloseConnection.
                if (!Xo4Workstation.OpenConnection()) return false;

                WaitForm.SetCaption("Uploading data ...");
                WaitForm.SetCurrentTask("");

                // One reply packet is reused for every item, since only its code byte is checked
                // straight after each exchange.
                Xo4Packet157Bytes rcvPkt = new Xo4Packet157Bytes();

                // The opening packet is sent without waiting for a reply, so a failure to deliver
                // it surfaces only in the first item exchange.
                Xo4Workstation.Connection.SendPacket(setFirstSetupDataPacket);

                foreach (var item in items)
                {
                    // Number and value are written low byte first and cut to 16 bits. For item 130
                    // with value 300: byte 4 = 130, byte 5 = 0, byte 6 = 44 (300 - 256), byte 7 =
                    // 1.
                    setNextSetupDataPacket.Bytes[4] = (byte)item.Number;
                    setNextSetupDataPacket.Bytes[5] = (byte)(item.Number >> 8);
                    setNextSetupDataPacket.Bytes[6] = (byte)item.GetValue();
                    setNextSetupDataPacket.Bytes[7] = (byte)(item.GetValue() >> 8);

                    // Each item waits for an answer with the read timeout and up to the same 3
                    // retries used for downloads.
                    if (!Xo4Workstation.Connection.SendAndReceive(setNextSetupDataPacket, rcvPkt, Xo4Workstation.Connection.READ_TIMEOUT, 3)) return false;
                    // Any reply whose byte 3 is not 0x47 ends the upload with false; items already
                    // sent keep whatever the unit did with them.
                    if (rcvPkt.Bytes[3] != 0x47) return false;
                }


                // The same items are sent a second time in the same order, with the same encoding
                // and the same reply check.
                foreach (var item in items)
                {
                    setNextSetupDataPacket.Bytes[4] = (byte)item.Number;
                    setNextSetupDataPacket.Bytes[5] = (byte)(item.Number >> 8);
                    setNextSetupDataPacket.Bytes[6] = (byte)item.GetValue();
                    setNextSetupDataPacket.Bytes[7] = (byte)(item.GetValue() >> 8);

                    if (!Xo4Workstation.Connection.SendAndReceive(setNextSetupDataPacket, rcvPkt, Xo4Workstation.Connection.READ_TIMEOUT, 3)) return false;
                    if (rcvPkt.Bytes[3] != 0x47) return false;
                }

                // Reached only when every item in both passes got a reply with code 0x47.
                return true;

            }
            finally
            {
                // Closes the connection after success, after any early false and after exceptions
                // alike.
                Xo4Workstation.CloseConnection();
            }

        }
    }

}
