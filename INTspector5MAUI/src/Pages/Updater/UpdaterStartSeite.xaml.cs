/*
 * Runs a device update sequence started by one of the page's buttons. It is one long chain of
 * awaited steps: batch files switch a supply voltage, device info and parameters are read over the
 * gateway, the firmware is erased and reprogrammed, parameters are written back, and the result is
 * read again. The button's StyleId picks the blocks: "buUSB" runs all of them, "readPara" only the
 * reading blocks, and "buFirmware" the programming and writing blocks. A single isOK flag carries
 * success from step to step and gates most later steps. Each step updates the status label, the
 * progress bar and the protocol lists, and a failure ends the run through Abbruch.
 */
using INTspector5MAUI;
using Mopups.Pages;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using XamarinDatalayerPCL;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;
using static XamarinDatalayerPCL.DAO.DAODeviceSimpleNew;

namespace INTspector5MAUI.Pages.Updater;
using Helpers = XamarinDatalayerPCL.Misc.Helpers;

public partial class UpdaterStartSeite : ContentPage
{

    /// <summary>
    /// Shared click handler. The sender is cast to Button, so it must only be wired to buttons, and
    /// its StyleId selects which of the blocks below run.
    /// </summary>
    private async void OnUSB(object sender, EventArgs e)
    {
        // These names stay empty until step 3 and step 6 fill them; the "buFirmware" path never
        // sets them.
        string DeviceDirectoryName = "";
        string PE_FileName = "";
        string MessageName;
        var MyButton = (Button)sender;

        try
        {
            // Default delays are set first, so Timer01 to Timer03 hold values even on paths that
            // never reach the timing-file lookup in step 3.
            setDefaultTimer();
            // The button is disabled so a second run cannot start while this one is awaiting.
            MyButton.IsEnabled = false;
                 
            if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.USB)
            {
                App.USBDeviceAdapter?.Disconnect();    // nach dem Abziehen ist kein Adapter mehr da
            }
            // The connection type is forced to IP here. The USB branch below only runs if one of
            // the calls in between, such as the gateway search, sets it back to USB. Otherwise the
            // else branch reports that no gateway was found.
            App.mDataCentral.SetConnectTyp(EnumConnectTyp.IP);
            // Flow control, parameter status and IM status are reset before Init, so the run
            // starts with no parameter data and no IM.
            App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WithLogFileImage);
            App.mDataCentral.cC.ParameterStatus = Helpers.PARASTATUS.NixDa;
            App.mDataCentral.cC.IMStatus = Helpers.IMSTATUS.NoIM; 
            App.mDataCentral.Init();

            await SetGatewayAsync();

            // The supply is switched off before the first PowerOn. The batch result only decides
            // whether a log line is written, not whether the run continues.
            if (await BatchLauncher.LaunchExecutable("PowerOff.bat"))
            { 
                INTError.LogEintragen(TAG + "powerOff_bat ok");
            }
            
            if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.USB)
            {
                bool isOK = true;

                // First block. It powers on and reads the device info. For "buUSB" it also reads
                // the parameter list and loads the PE and CP files; for "readPara" it stops after
                // the device info.
                if (MyButton.StyleId == "buUSB" || MyButton.StyleId == "readPara")
                {
                    if (isOK == true)
                    {
                        // New collections are created for each run and bound to the two list
                        // views, so each run's protocol and error list start empty.
                        upProtokoll = new ObservableCollection<UpdaterProtokoll>();
                        errProtokoll = new ObservableCollection<UpdaterProtokoll>();

                        protokollList.ItemsSource= UpProkokoll;
                        errorList.ItemsSource = ErrProkokoll;

                        myProgress.Progress=0.0;
                        myProgress.ProgressColor= Colors.Green;

                        Spannung_an.IsVisible = true;
                        Spannung_an.BackgroundColor = Color.FromArgb("545f63");
                        status.Text = "1/18: Voltage supply on";
                        UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                        // Every logged step adds progressUpdate to the bar, so the bar only
                        // reaches its end when the steps run in sequence.
                        myProgress.Progress += progressUpdate;

                        // Green marks a run that is still on track. The checks before steps 17 and
                        // 18 read this colour, and every abort path sets it to red first.
                        status.BackgroundColor = Colors.Green;

                        if (await BatchLauncher.LaunchExecutable("PowerOn.bat"))
                        { 
                            INTError.LogEintragen(TAG + "powerOn_bat ok");
                        }                        

                        // This wait uses the values set by setDefaultTimer at the start of the
                        // method, because the timing file is only read later in step 3.
                        await Task.Delay(Timer01);
                        Spannung_an.BackgroundColor = Colors.Transparent;
                    }


                    if (isOK == true)
                    {
                        status.Text = "2/18: Change to Parameter mode, please wait ...";
                        UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                        myProgress.Progress += progressUpdate;

                        Parameter.IsVisible = true;
                        DataCentral.isLogAktiv = true;
                        Parameter.BackgroundColor = Color.FromArgb("545f63");

                        // A parameter read needs an active device entry. When none is stored, one
                        // is created with ID 1 and made current.
                        if (App.mDataCentral.GetNumberDevices() == 0)
                        {
                            int ID = App.mDataCentral.AddNewDeviceSimpleWithID(1);                 // Messstelle neu angelegt
                            App.mDataCentral.SetAktuellesGeraet(ID);   // auf das neue Geraet zeigen
                        }

                        DAODeviceSimpleNew gerät = App.mDataCentral.GetActiveDAODeviceSimple();
                        DAODevice device = gerät.dAODevice;

                        // Source records which button started the read, and UpInfo is cleared
                        // before the device info read.
                        App.UpInfo.Source = MyButton.StyleId;
                        App.UpInfo.clear();

                        status.Text = "3/18: Reading device info, please wait ...";
                        UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                        myProgress.Progress += progressUpdate;

                        App.UpInfo.LastStatus = status.Text;
                        await Task.Delay(500);
                        // The isOK result of this read is checked only after the directory lookup,
                        // the timing lookup and the serial and firmware display. Those steps
                        // therefore run even when the read failed.
                        isOK = await StartParametrierung_LeseMode(gerät, Helpers.PARASTATUS.Aktiv_Upadter_Info);
                        
                        // The device directory is Documents/Updater/<name from UpInfo>. ConfigPath
                        // holds the Updater folder and DeviceDirName the full path; for example,
                        // the name "X" gives …/Documents/Updater/X.
                        DeviceDirectoryName = App.UpInfo.getDirectoryName();
                        string DocFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                        string UpdaterFolder= Path.Combine(DocFolder, "Updater");
                        string DeviceDir = Path.Combine(UpdaterFolder, DeviceDirectoryName);
                        App.UpInfo.ConfigPath = UpdaterFolder;
                        App.UpInfo.DeviceDirName = DeviceDir;

                        if (App.UpInfo.DeviceDirName == "")
                        {
                            isOK = false;
                            status.Text = "3/18: Device Directory doesnt exists ";
                            ErrProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() + "\t" + status.Text+" "+App.UpInfo.getDirectoryName() });
                            myProgress.ProgressColor = Colors.Red;
                            status.BackgroundColor = Colors.Red;
                            App.UpInfo.LastStatus = status.Text;
                            Abbruch();
                            return;
                        }

                        // The device directory is searched for a file starting with "timing". An
                        // empty result keeps the default delays; otherwise the delays are taken
                        // from that file.
                        MessageName = App.fh.RENTADEX_SearchForFileStartsWith(App.UpInfo.ConfigPath, Path.GetFileName(App.UpInfo.DeviceDirName), "timing", "timing", true);
                        
                        if(MessageName == "")
                        {
                            setDefaultTimer();
                        }
                        else
                        {
                            setTimerFromFile(MessageName);
                        }

                        // The serial number is built from two halves: high 2 and low 5 give 2 *
                        // 65536 + 5 = 131077.
                        serialNr.Text = (App.UpInfo.p2_Seriennumemr_high * 65536 + App.UpInfo.p1_Seriennummer_low).ToString();

                        status.Text = "3/18: Firmware Version: " + App.UpInfo.p7_SVersion_major_alt.ToString() +"."+ App.UpInfo.p7_SVersion_minor_alt.ToString()+" PE File Nr: "+ App.UpInfo.p504_PE_nummer_low_alt.ToString();
                        UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() + "\t" + status.Text });

                        myProgress.Progress += progressUpdate;
                        await Task.Delay(500);

                        if (isOK != true)
                        {
                            status.Text = "3/18: Could not change to parametriesation mode ";
                            ErrProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() + "\t" + status.Text });
                            myProgress.ProgressColor = Colors.Red;
                            status.BackgroundColor = Colors.Red;
                            App.UpInfo.LastStatus = status.Text;
                            Abbruch();
                            return;
                        }


                        // Parameter data from the info read is cleared so the full list read
                        // starts empty.
                        App.mDataCentral.cC.ClearParaData();

                        // Only "buUSB" reads the full parameter list and loads the files.
                        // "readPara" takes the else branch.
                        if (MyButton.StyleId != "readPara")
                        {
                            status.Text = "4/18: Reading parameter list, please wait ...";
                            UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                            myProgress.Progress += progressUpdate;

                            App.UpInfo.LastStatus = status.Text;
                            // The parameter list is read in updater mode. The batch file on the
                            // next line is written before this result is checked, so it is written
                            // even when the read fails.
                            isOK = await StartParametrierung(gerät, Helpers.PARASTATUS.Aktiv_Updater);
                            // Writes app_path.bat with one line that sets variable a to the full
                            // device directory. The quoted set "a=…" form keeps spaces inside the
                            // path.
                            App.fh.CreateAppPathBatch("app_path.bat", "set \"a=" + App.UpInfo.DeviceDirName + "\"", true);

                            if (isOK != true)
                            {
                                status.Text = "4/18: Could not read parameterlist ";
                                ErrProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() + "\t" + status.Text });

                                myProgress.ProgressColor = Colors.Red;
                                status.BackgroundColor = Colors.Red;
                                App.UpInfo.LastStatus = status.Text;
                                Abbruch();
                                return;
                            }

                            status.Text = "5/18: Saving parameter list, Parameterfile: " + App.UpInfo.ParameterFile;
                            UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString()+"\t" + status.Text + " " + App.UpInfo.DeviceDirName + "\\" + App.UpInfo.ParameterFile });
                            myProgress.Progress += progressUpdate;

                            status.Text = "6/18: Reading custom/default parameter file";
                            UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });

                            // The "parametrisation" subdirectory is looked up under the device
                            // directory. An empty result aborts the run.
                            App.UpInfo.DeviceParaDirname = App.fh.GetFilePath(App.UpInfo.ConfigPath, DeviceDirectoryName, "parametrisation");
                            if (App.UpInfo.DeviceParaDirname == "")
                            {
                                isOK = false;
                                status.Text = "6/18: Directrory with parameterfiles doesnt exist ";
                                ErrProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() + "\t" + App.UpInfo.DeviceDirName + "\t" + status.Text });

                                myProgress.ProgressColor = Colors.Red;
                                status.BackgroundColor = Colors.Red;
                                App.UpInfo.LastStatus = status.Text;
                                Abbruch();
                                return;
                            }

                            // A PE file, with a name starting "pe_", must exist in that
                            // subdirectory. Its parameters are loaded with the mode held in
                            // App.UpInfo.Mode.
                            PE_FileName = App.fh.RENTADEX_SearchForFileStartsWith(App.UpInfo.ConfigPath, Path.GetFileName(App.UpInfo.DeviceDirName), Path.GetFileName(App.UpInfo.DeviceParaDirname), "pe_", true);
                            if (PE_FileName == "")
                            {
                                isOK = false;
                                status.Text = "6/18: PE File doesnt exist ";
                                ErrProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() + "\t" + status.Text });

                                myProgress.ProgressColor = Colors.Red;
                                status.BackgroundColor = Colors.Red;
                                App.UpInfo.LastStatus = status.Text;
                                Abbruch();
                                return;
                            }

                            ladeParaFromFile(PE_FileName, App.UpInfo.Mode);
                            string CP_FileName= App.fh.RENTADEX_SearchForFileStartsWith(App.UpInfo.ConfigPath, Path.GetFileName(App.UpInfo.DeviceDirName), Path.GetFileName(App.UpInfo.DeviceParaDirname), "cp_", true);
                            // A missing CP file is only logged as an error; the run continues.
                            if (CP_FileName == "")
                            {
                                status.Text = "6/18: CP File doesnt exist ";
                                ErrProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() + "\t" + status.Text });
                            }
                            // In Parameterupdate mode the CP file is skipped. Otherwise its values
                            // are loaded with GaenzlUeberschreiben, after the PE values.
                            if (App.UpInfo.Mode != EnumUpdaterMode.Parameterupdate)
                            {
                                ladeParaFromFile(CP_FileName, EnumUpdaterMode.GaenzlUeberschreiben);    // laed parameter aus cp datei - gleiche mess.parameter werden aktualisiert
                            }
                        }
                        else
                        {
                            // For "readPara" this stops the parameter flow, drops the USB adapter
                            // and sets isOK to false. Every isOK-gated step after this is skipped,
                            // so only the final power-off and the summary run.
                            App.mDataCentral.cC.SetFlowControl(EnumFlowControl.Disconnect);
                           if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.USB)
                            {
                                App.USBDeviceAdapter.Disconnect();
                            }
                            isOK = false;
                        }

                        Parameter.BackgroundColor = Colors.Transparent;
                    } // if isOK -parametereinlesen

                    // Timer02 elapses after the first block even when that block failed.
                    await Task.Delay(Timer02);
                } // first batchstep

                // Second block: erase when needed, power off, program with Program.bat, then power
                // off again.
                if (MyButton.StyleId == "buUSB" || MyButton.StyleId == "buFirmware")
                {
                    // The erase runs only when the production state is 40 or more. If isOK is
                    // false from the first block, all gated steps here are skipped, but the fixed
                    // waits and the step 11 power-off still run.
                    if (isOK == true && App.UpInfo.p500_Fertigungsstatus >= 40)
                    {
                        Delete.IsVisible = true;
                        Delete.BackgroundColor = Color.FromArgb("545f63");
                        status.Text = "8/18: Firmware code protected. Erasing";
                        UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                        myProgress.Progress += progressUpdate;

                        // Command 171 formatted with "{0:X2}" gives "AB". KENNUNG, "AB" and the
                        // fixed hex string are joined, then passed through CompleteSendString
                        // before sending.
                        string CommandString = App.mDataCentral.cC.KENNUNG + string.Format("{0:X2}", 171) + "ADCAFE69";
                        CommandString = App.mDataCentral.cC.CompleteSendString(CommandString);
                        await DataCentral.comm.sendDataAsync(CommandString);

                        buFirmware.IsVisible = true;
                        Delete.BackgroundColor = Colors.Transparent;
                    }

                    await Task.Delay(Timer03);

                    if (isOK == true)
                    {
                        Spannung_aus.IsVisible = true;
                        Spannung_aus.BackgroundColor = Color.FromArgb("545f63");
                        status.Text = "9/18: Voltage supply off";
                        UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                        myProgress.Progress += progressUpdate;

                        if (await BatchLauncher.LaunchExecutable("PowerOff.bat"))
                        { 
                            INTError.LogEintragen(TAG + "powerOff_bat ok");
                        }     
                        
                        Spannung_aus.BackgroundColor = Colors.Transparent;
                    }

                    await Task.Delay(5000);

                    if (isOK == true)
                    {
                        Firmware.IsVisible = true;
                        Firmware.BackgroundColor = Color.FromArgb("545f63");
                        status.Text = "10/18: Programming Device, please wait...";
                        UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text});
                        myProgress.Progress += progressUpdate;

                        // Program.bat's result becomes isOK, and a failure aborts the run.
                        isOK = await BatchLauncher.LaunchExecutable("Program.bat");

                        if (isOK)
                        { 
                            INTError.LogEintragen(TAG + "program_bat ok");
                        } 
                        else
                        {
                            status.Text = "10/18: Could not program device ";
                            ErrProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() + "\t" + status.Text });

                            myProgress.ProgressColor = Colors.Red;
                            status.BackgroundColor = Colors.Red;
                            App.UpInfo.LastStatus = status.Text;
                            Abbruch();
                            return;
                        }

                        Firmware.BackgroundColor = Colors.Transparent;
                    }

                    // Step 11 is not gated: the 10 s wait, the power-off and the 7 s wait happen
                    // even when programming was skipped.
                    await Task.Delay(10000);
                    status.Text = "11/18: Voltage supply off";
                    UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                    myProgress.Progress += progressUpdate;

                    if( await BatchLauncher.LaunchExecutable("PowerOff.bat"))
                    {
                        INTError.LogEintragen(TAG + "powerOff_bat ok");
                    }

                    await Task.Delay(7000);
                } //secondbatchstep

                // Power on after programming. Unlike the first power-on, PowerOn.bat's result now
                // decides isOK.
                if (isOK == true)
                {
                    Spannung_an_2.IsVisible = true;
                    Spannung_an_2.BackgroundColor = Color.FromArgb("545f63");
                    status.Text = "12/18: Voltage supply on";
                    UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                    myProgress.Progress += progressUpdate;

                    isOK = await BatchLauncher.LaunchExecutable("PowerOn.bat");                    
                    if (isOK)
                    { 
                        INTError.LogEintragen(TAG + "powerOn_bat ok");
                    }

                    Spannung_an_2.BackgroundColor = Colors.Transparent;
                }

                // After the power cycle the connection is reset to IP and the gateway is searched
                // again before parameters are written.
                if (isOK == true)
                {
                    if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.USB)
                    {
                        App.USBDeviceAdapter.Disconnect();
                    }
                    App.mDataCentral.SetConnectTyp(EnumConnectTyp.IP);
                    await Task.Delay(1000);

                    await SetGatewayAsync();

                    buPara.IsVisible = true;
                    Parameter_laden.IsVisible = true;
                    Parameter_laden.BackgroundColor = Color.FromArgb("545f63");
                    status.Text = "13/18: Writing parameters to device, please wait ...";
                    UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                    myProgress.Progress += progressUpdate;

                    App.UpInfo.LastStatus = status.Text;
                    // ParameterLaden writes the parameters to the device, and a failure aborts the
                    // run.
                    isOK = await ParameterLaden();

                    if (isOK != true)
                    {
                        status.Text = "13/18: Could not change into parametrisation mode ";
                        ErrProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() + "\t" + status.Text });

                        myProgress.ProgressColor = Colors.Red;
                        status.BackgroundColor = Colors.Red;
                        App.UpInfo.LastStatus = status.Text;
                        Abbruch();
                        return;
                    }

                    Parameter_laden.BackgroundColor = Colors.Transparent;


                    // This logs the step 13 text a second time, because status.Text has not
                    // changed since.
                    UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                    myProgress.Progress += progressUpdate;


                    if (await BatchLauncher.LaunchExecutable("PowerOff.bat"))
                    {

                        INTError.LogEintragen(TAG + "powerOff_bat ok");
                    }

                    // The page is popped without awaiting. The method keeps running the power
                    // cycle and the readback after the page has left the stack.
                    Navigation.PopAsync();

                    await Task.Delay(2000);

                    if (await BatchLauncher.LaunchExecutable("PowerOn.bat"))
                    {

                        INTError.LogEintragen(TAG + "powerOn_bat ok");
                    }

                    await Task.Delay(1000);

                    // The communication state is reset as at the start, before the readback.
                    App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WithLogFileImage);
                    App.mDataCentral.cC.ParameterStatus = Helpers.PARASTATUS.NixDa;

                    UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text });
                    myProgress.Progress += progressUpdate;


                    // isOK is set to true whatever the power cycle results were, so the readback
                    // block runs for "buUSB".
                    isOK = true;

                    Spannung_aus_2.IsVisible = true; ;
                    ladePara.IsVisible = true;
                    Spannung_aus_2.BackgroundColor = Color.FromArgb("545f63");
                    status.Text = "14/18: Voltage supply off";
                    UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString()+"\t" + status.Text });
                    myProgress.Progress += progressUpdate;

                    if (await BatchLauncher.LaunchExecutable("PowerOff.bat"))
                    { 
                        INTError.LogEintragen(TAG + "powerOff_bat ok");
                    } 

                    Spannung_aus_2.BackgroundColor = Colors.Transparent;

                    await Task.Delay(3000);
                }

                // Third block: power on and read the device info again. The summary's _neu values
                // are read from App.UpInfo after this point.
                if (MyButton.StyleId == "buUSB" || MyButton.StyleId == "readPara")
                {
                    if (isOK == true)
                    {
                        Spannung_an.IsVisible = true;
                        Spannung_an.BackgroundColor = Color.FromArgb("545f63");
                        status.Text = "15/18: Voltage supply on";
                        UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text});
                        myProgress.Progress += progressUpdate;

                        if (await BatchLauncher.LaunchExecutable("PowerOn.bat"))
                        { INTError.LogEintragen(TAG + "powerOn_bat ok");
                        } 

                        Spannung_an.BackgroundColor = Colors.Transparent;

                        await Task.Delay(1000);
                    }

                    if (isOK == true)
                    {
                        Parameter.IsVisible = true;
                        DataCentral.isLogAktiv = true;
                        Parameter.BackgroundColor = Color.FromArgb("545f63");

                        if (App.mDataCentral.GetNumberDevices() == 0)
                        {
                            int ID = App.mDataCentral.AddNewDeviceSimpleWithID(1);                 // Messstelle neu angelegt
                            App.mDataCentral.SetAktuellesGeraet(ID);   // auf das neue Geraet zeigen
                        }

                        DAODeviceSimpleNew ger = App.mDataCentral.GetActiveDAODeviceSimple();
                        DAODevice device = ger.dAODevice;

                        // Source is fixed to "readPara" here, even when "buUSB" started the run.
                        App.UpInfo.Source = "readPara";

                        status.Text = "16/18: Reading device info";
                        UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text});
                        myProgress.Progress += progressUpdate;
                        App.UpInfo.LastStatus = status.Text;


                        isOK = await StartParametrierung_LeseMode(ger, Helpers.PARASTATUS.Aktiv_Upadter_Info);


                        // After the read, the code clears the parameter data, stops the flow and
                        // drops USB, then restarts parametrisation with WithLogFileImage.
                        App.mDataCentral.cC.ClearParaData();
                        App.mDataCentral.cC.SetFlowControl(EnumFlowControl.Disconnect);

                        if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.USB)
                        {
                            App.USBDeviceAdapter.Disconnect();
                        }
                        App.mDataCentral.cC.ParaStart(Helpers.PARASTATUS.Parametrierung, EnumFlowControl.WithLogFileImage, "");
                        Parameter.BackgroundColor = Colors.Transparent;
                    }//script end if isOK == true
                } // status down

                // The final power-off runs on every path through the USB branch that did not
                // abort.
                Spannung_aus_2.IsVisible = true;
                Spannung_aus_2.BackgroundColor = Color.FromArgb("545f63");
                // Steps 17 and 18 change the status text only while status is still green. Here a
                // fixed 0.05 is added instead of progressUpdate.
                if (status.BackgroundColor == Colors.Green)
                {
                    status.Text = "17/18: Voltage supply off";
                    UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t"+ status.Text});
                    myProgress.Progress += 0.05;
                } // status down


                if (await BatchLauncher.LaunchExecutable("PowerOff.bat"))
                { 
                    INTError.LogEintragen(TAG + "powerOff_bat ok");
                } 

                Spannung_aus_2.BackgroundColor = Colors.Transparent;

                if (status.BackgroundColor == Colors.Green)
                {
                    // The summary pairs old and new values. Minor versions are padded to two
                    // digits, so major 5 and minor 3 show as 5.03.
                    status.Text = "18/18: Done, SerialNr: " + ((App.UpInfo.p2_Seriennumemr_high * 65536) + App.UpInfo.p1_Seriennummer_low).ToString() + " -> " + ((App.UpInfo.p2_Seriennumemr_high_neu * 65536) + App.UpInfo.p1_Seriennummer_low_neu).ToString() + " FW: " + App.UpInfo.p7_SVersion_major_alt.ToString() +"."+ String.Format("{0:00}",App.UpInfo.p7_SVersion_minor_alt) + " -> " + App.UpInfo.p7_SVersion_major_neu.ToString() +"." + String.Format("{0:00}",App.UpInfo.p7_SVersion_minor_neu) + "  PE_File: " + App.UpInfo.p504_PE_nummer_low_alt.ToString() +" -> " + App.UpInfo.p504_PE_nummer_low_neu.ToString() +" Proofstate: " + App.UpInfo.p500_Fertigungsstatus.ToString();
                }
                // The summary line is logged whether or not status is green.
                UpProkokoll.Add(new UpdaterProtokoll { Message = DateTime.Now.ToString() +"\t18/18: Done, SerialNr: " + ((App.UpInfo.p2_Seriennumemr_high * 65536) + App.UpInfo.p1_Seriennummer_low).ToString() + " -> " + ((App.UpInfo.p2_Seriennumemr_high_neu * 65536) + App.UpInfo.p1_Seriennummer_low_neu).ToString() + " FW: " + App.UpInfo.p7_SVersion_major_alt.ToString() +"."+ String.Format("{0:00}",App.UpInfo.p7_SVersion_minor_alt) + " -> " + App.UpInfo.p7_SVersion_major_neu.ToString() +"." + String.Format("{0:00}",App.UpInfo.p7_SVersion_minor_neu) + "  PE_File: " + App.UpInfo.p504_PE_nummer_low_alt.ToString() +" -> " + App.UpInfo.p504_PE_nummer_low_neu.ToString() +" Proofstate: " + App.UpInfo.p500_Fertigungsstatus.ToString() });
                myProgress.Progress += progressUpdate;
            }// if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.USB)
            else    // keinen TTL-Wandler gefunden
            {
                // Without a gateway the whole sequence is skipped and the user is told.
                status.Text = "no RENTADEX Gateway found";
                status.BackgroundColor = Colors.Red;
                await DisplayAlert("USB", App.mDataCentral.GetLocalizedString("i_Kein RENTADEX Gateway gefunden"), "OK");
            }
        }
        catch (Exception ex)
        {
            // Exceptions are only logged; execution then falls through to re-enable the button.
            INTError.ErrEintrag(TAG + ".OnUSB", ex);

        }
        MyButton.IsEnabled = true;
    }
}
