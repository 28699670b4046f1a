using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.CodeDom;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO;
using System.Windows.Controls;
using System.Net;
using System.Windows.Media;
using System.Collections.Generic;
using restrimer.Properties;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Net.Http;
using System.Management;
using System.Linq;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;

namespace restrimer
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region config
        /// <summary>
        /// The JSON config from the first mirror that returned a non-empty object. The ticker,
        /// banner and banner-click handlers read its "ticker" and "banners" arrays, whose entries
        /// carry text, background, textcolor, timer, href and url fields.
        /// </summary>
        private JObject program_config;
        /// <summary>
        /// Config mirrors, tried in this order on every refresh. The index of the one that answers
        /// becomes config_id.
        /// </summary>
        string[] config_url = { 
            "http://primary.example/conf/lite.json",
            "http://secondary.example/conf/lite.json",
            "http://mirror.example/app/lite.json"
        };

        string[] img_url = {
            "http://primary.example",
            "http://secondary.example",
            "http://mirror.example/app"
        };

        /// <summary>
        /// One static client shared by every Get call.
        /// </summary>
        static readonly HttpClient _httpClient = new HttpClient();
        /// <summary>
        /// Advances the banner carousel. Its interval is reset after each banner from that banner's
        /// "timer" value in milliseconds.
        /// </summary>
        DispatcherTimer banner_timer;
        #endregion

        #region panel
        /// <summary>
        /// Expanded state of the seven collapsible panels, flipped by Open1_Click to Open7_Click.
        /// </summary>
        bool[] panel_v = new bool[7];
        #endregion

        #region animations
        /// <summary>
        /// Eight storyboards built in Window_Loaded, one per exe_tb index 0–7, that flash a path
        /// box red while it still shows the default path. They start paused.
        /// </summary>
        List<Storyboard> exe_animation = new List<Storyboard>();
        /// <summary>
        /// Seven storyboards in the order link_tb1, 2, 3, 4, 6, 7, 8, so link_animation[4] drives
        /// link_tb6 and [5] and [6] drive link_tb7 and link_tb8.
        /// </summary>
        List<Storyboard> link_animation = new List<Storyboard>();
        #endregion

        #region link ticker
        /// <summary>
        /// Steps through ticker entries. Like banner_timer, each tick sets the next interval from
        /// the entry it just showed.
        /// </summary>
        DispatcherTimer ticker_timer;
        /// <summary>
        /// Reloads the config: first after 10 s, then every 30 s once the first tick has reset the
        /// interval.
        /// </summary>
        DispatcherTimer config_timer;
        /// <summary>
        /// Runs Check_error_timer_Tick every 3 seconds for the whole life of the window.
        /// </summary>
        DispatcherTimer check_error_timer;
        /// <summary>
        /// Index of the next banner to show. It is incremented after showing, so banner_id - 1 is
        /// the banner on screen.
        /// </summary>
        int banner_id;
        /// <summary>
        /// Index of the next ticker entry to show, incremented after each successful display and
        /// wrapped to 0 at link_count.
        /// </summary>
        int link_id;
        /// <summary>
        /// Number of entries in the config's "banners" array, set on each successful config load.
        /// </summary>
        int banner_count;
        /// <summary>
        /// Number of entries in the config's "ticker" array.
        /// </summary>
        int link_count;
        /// <summary>
        /// Downloaded banner images, kept parallel to the "banners" array so banner_id indexes
        /// both.
        /// </summary>
        List<System.Drawing.Image> banner_images = new List<System.Drawing.Image>();
        #endregion

        #region close
        /// <summary>
        /// Index of the mirror that supplied program_config. It picks the matching base in img_url.
        /// </summary>
        int config_id;
        /// <summary>
        /// The Windows message sent to top-level windows when the session is ending.
        /// </summary>
        private static int WM_QUERYENDSESSION = 0x0011;
        /// <summary>
        /// Set by WndProc when the session ends. Window_Closing then stops the relays without
        /// asking.
        /// </summary>
        private static bool systemShutdown = false;
        #endregion

        #region activation
        /// <summary>
        /// PID of the nginx process launched by StartNginx. The error tick checks it and
        /// Window_Closing kills it.
        /// </summary>
        int nginx_id;
        /// <summary>
        /// True after nginx started. While set, the 3-second tick relaunches nginx if its PID is
        /// gone.
        /// </summary>
        bool enable_nginx = false;
        /// <summary>
        /// Set by the mutex constructor in checkApp: true only when this process created the named
        /// mutex.
        /// </summary>
        bool onlyInstance = false;
        /// <summary>
        /// Named mutex created in checkApp and held by this field.
        /// </summary>
        System.Threading.Mutex mtx;
        #endregion

        #region unic string
        /// <summary>
        /// Status labels by slot: 0–6 the relay panels, 7 nginx, 8 the player, 9 and 10 the two
        /// extra targets.
        /// </summary>
        List<Label> status = new List<Label>();
        /// <summary>
        /// fps labels by slot. Indexes 7 and 8 are unattached Label objects so the indexes line up.
        /// </summary>
        List<Label> fps_lb = new List<Label>();
        /// <summary>
        /// Bitrate labels with the same layout as fps_lb.
        /// </summary>
        List<Label> bitrate_lb = new List<Label>();
        /// <summary>
        /// Status borders coloured together with the status labels by changeStatusLabel.
        /// </summary>
        List<Border> sBorder = new List<Border>();
        /// <summary>
        /// ffmpeg path boxes by slot. Index 7 is the ffplay path box, and 8–10 are unattached boxes
        /// (see StartProcess).
        /// </summary>
        List<TextBox> exe_tb = new List<TextBox>();
        /// <summary>
        /// Auto-restart checkboxes by slot. Indexes 7 and 8 are unattached, so they stay unchecked.
        /// </summary>
        List<CheckBox> restart_cb = new List<CheckBox>();
        /// <summary>
        /// Autostart checkboxes with the same layout as restart_cb. getSettings starts a slot on
        /// load when its box was saved as checked.
        /// </summary>
        List<CheckBox> autostart_cb = new List<CheckBox>();
        /// <summary>
        /// Stream name boxes. There are only nine entries (0–8), so code that loops to 10 must skip
        /// name_tb at 9 and 10.
        /// </summary>
        List<TextBox> name_tb = new List<TextBox>();
        /// <summary>
        /// PID of the ffmpeg process running each slot, or 0 when there is none. The Start buttons
        /// act only when it is 0.
        /// </summary>
        int[] proc_id = new int[11];
        /// <summary>
        /// Set 15 s after a start by that start's check timer and cleared by KillProcess.
        /// RestartProcess relaunches, and the error check runs, only while it is set.
        /// </summary>
        bool[] enable = new bool[11];
        /// <summary>
        /// Set by a Stop button for 5 seconds through createDemoTimer. While set, the slot's Start
        /// button does nothing.
        /// </summary>
        bool[] active = new bool[11];
        #endregion

        #region demo
        /// <summary>
        /// Per-slot timers from createStopTimer. They are created disabled with a 25-minute
        /// interval, and a tick stops the slot.
        /// </summary>
        DispatcherTimer[] stopTimer = new DispatcherTimer[11];
        /// <summary>
        /// Per-slot 5-second timers that clear active[index] after a Stop.
        /// </summary>
        DispatcherTimer[] demoTimer = new DispatcherTimer[11];
        #endregion

        #region errors
        /// <summary>
        /// Error counters per slot and kind: 0 non-monotonous DTS, 1 buffer too full, 2 empty line,
        /// 3 unchanged line, 4 PES size mismatch, 5 past duration, 6 write-frame error. A count
        /// reaching error_limit restarts the slot.
        /// </summary>
        int[,] error_array = new int[11, 7];
        /// <summary>
        /// Substrings searched in each slot's latest ffmpeg stderr line. checkErrors maps them to
        /// error_array kinds 0, 1, 4, 5 and 6.
        /// </summary>
        string[] error_str = { "Non-monotonous DTS", "real-time buffer too full", "PES packet size mismatch", "Past duration", "av_interleaved_write_frame" };
        /// <summary>
        /// Each slot's stderr line as seen by the previous error tick. It is compared with new_str
        /// to detect output that has stopped changing.
        /// </summary>
        string[] old_str = { "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Latest non-empty stderr line of each slot, written by that slot's output handler on a
        /// background thread and read by the error tick.
        /// </summary>
        string[] new_str = { "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Count at which checkErrors restarts a slot. For kind 3, three ticks in a row with an
        /// unchanged line reach it, about 9 s after the last new line.
        /// </summary>
        int error_limit = 3;
        /// <summary>
        /// Counter shared by all slots in the frame check of checkErrors.
        /// </summary>
        int frame_counter = 0;
        #endregion

        #region window
        /// <summary>
        /// Win32 source of this window, kept so WndProc stays hooked.
        /// </summary>
        HwndSource hwndSource;
        /// <summary>
        /// Polls every 100 ms until the preview ffplay has a window, then embeds it.
        /// </summary>
        DispatcherTimer ffplay_timer;
        /// <summary>
        /// Polls every 10 ms for the ffplay child of the volume-meter pipeline, then embeds it.
        /// </summary>
        DispatcherTimer ffplay_timer1;
        Help help;
        index indexPage;
        About about;
        Feedback feedback;

        /// <summary>
        /// Positions a window. After SetParent, the coordinates are relative to this window's
        /// client area.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "MoveWindow", SetLastError = true)]
        private static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        /// <summary>
        /// Makes the ffplay windows children of this window, so they move and hide with it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetParent")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("USER32.DLL", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("USER32.DLL", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Hook added in Window_Loaded. It only records a session end, and because it returns zero
        /// without setting handled, every message still gets its normal processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_QUERYENDSESSION)
            {
                systemShutdown = true;
            }
            return IntPtr.Zero;
        }
        #endregion

        #region player
        /// <summary>
        /// Whether the preview plays sound. When false, "-an" is added to the ffplay arguments.
        /// </summary>
        bool volume = false;
        /// <summary>
        /// The preview ffplay started by openFfplay.
        /// </summary>
        Process ffplay;
        /// <summary>
        /// Starts as the cmd.exe process running the meter pipeline. ffplay_timer1 then replaces it
        /// with that pipeline's ffplay child, so later kills and moves target the visible meter.
        /// </summary>
        Process ffplay_volume_ind;
        /// <summary>
        /// True while the preview is meant to run. The error tick relaunches the preview when
        /// either process has gone.
        /// </summary>
        bool playerEnable = false;
        #endregion
        public MainWindow()
        {
            InitializeComponent();
        }

        #region player
        /// <summary>
        /// Starts the preview ffplay on the local stream, then a second pipeline in which ffmpeg
        /// draws the stream's audio level as a 320×10 video and pipes it as nut to another ffplay.
        /// Two timers then reparent both windows into this window. ffplay gets screen coordinates
        /// first so it opens near its final place. The ffmpeg path for the meter is taken from slot
        /// 0's box.
        /// </summary>
        private void openFfplay(string args)
        {
            // With no player path, nothing starts and the player status is left unchanged.
            if (exe_ffplay.Text == "")
            {
                return;
            }
            // The player status turns green before the launch and back to red if the start throws.
            changeStatusLabel(8, 1);
            // Screen position of the main window. With Left 100, Top 200 and a scroll offset of
            // 50, the preview gets "-left 167 -top 508".
            int left = System.Convert.ToInt32(Application.Current.MainWindow.Left);
            int top = System.Convert.ToInt32(Application.Current.MainWindow.Top);
            string exe = exe_ffplay.Text;
            ffplay = new Process();
            ffplay.StartInfo.FileName = exe;
            ffplay.StartInfo.Arguments = "-left " + (left + 67).ToString() + " -top " + (top + 358 - Convert.ToInt32(main_scroll.VerticalOffset)).ToString() + " " + args;
            ffplay.StartInfo.CreateNoWindow = true;
            ffplay.StartInfo.UseShellExecute = false;
            try
            {
                ffplay.Start();
            }
            catch (Exception)
            {
                // A wrong player path fails here; the player shows stopped and stays off.
                playerEnable = false;
                changeStatusLabel(8, 0);
                return;
            }
            playerEnable = true;

            // The meter ffplay goes 180 px below the preview (538 against 358), which is the
            // preview's height. The pipeline relies on cmd.exe to run the "|".
            string vl_command = exe_tb1.Text + " -y -i \"rtmp://127.0.0.1/live/" + stream_name.Text + "\" -filter_complex \"[0:a] showvolume=f=0.85:t=1:b=2:w=320:h=10:v=1:ds=log:m=r:dm=1:dmc=red\" -an -c:v libx264 -pix_fmt yuv420p -b:v 200k -r 30 -g 60 -bf 2 -f nut - | "+ exe+" -x 320 -y 22 -left "+ (left + 67).ToString() +" -top "+ (top + 538 - Convert.ToInt32(main_scroll.VerticalOffset)).ToString() + " -noborder -an -i -" ;
            // The whole pipeline runs under cmd.exe /C, so this Process is the shell. Its ffplay
            // child is found later through WMI.
            ffplay_volume_ind = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    Arguments = "/C " + vl_command,
                    CreateNoWindow = true,
                    UseShellExecute = false,
                }
            };
            ffplay_volume_ind.Start();
            
            // Each tick checks for the preview window. Once it exists, the timer stops and the
            // window is embedded at (60, 327 − scroll offset), 320×180. Exceptions are ignored, so
            // polling continues.
            ffplay_timer = new DispatcherTimer();
            ffplay_timer.Tick += (sender, e) =>
            {
                try
                {
                    if (ffplay.MainWindowHandle.ToString() != "0")
                    {
                        ffplay_timer.Stop();
                        SetParent(ffplay.MainWindowHandle, new WindowInteropHelper(Application.Current.MainWindow).Handle);
                        MoveWindow(ffplay.MainWindowHandle, 60, 327 - Convert.ToInt32(main_scroll.VerticalOffset), 320, 180, true);
                    }
                }
                catch (Exception) { }
            };
            ffplay_timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            ffplay_timer.IsEnabled = true;

            // Each tick lists the children of the meter pipeline's process through a WMI query.
            // Each child is moved to (60, 507 − offset), 320×22, which is just under the 180 px
            // preview at 327.
            ffplay_timer1 = new DispatcherTimer();
            ffplay_timer1.Tick += (sender, e) =>
            {
                ManagementObjectSearcher processSearcher = new ManagementObjectSearcher("Select * From Win32_Process Where ParentProcessID=" + ffplay_volume_ind.Id);
                ManagementObjectCollection processCollection = processSearcher.Get();
               
                if (processCollection != null)
                {
                    Process child;
                    foreach (ManagementObject mo in processCollection)
                    {
                        try
                        {
                            child = Process.GetProcessById(Convert.ToInt32(mo["ProcessID"]));
                            // Every child found is reparented and moved, including ffmpeg or a
                            // child whose window does not exist yet. Failures are ignored.
                            SetParent(child.MainWindowHandle, new WindowInteropHelper(Application.Current.MainWindow).Handle);
                            MoveWindow(child.MainWindowHandle, 60, 507 - Convert.ToInt32(main_scroll.VerticalOffset), 320, 22, true);
                            // Only an ffplay child that already has a window ends the search and
                            // takes over ffplay_volume_ind.
                            if (child.MainWindowHandle.ToString() != "0" && child.ProcessName == "ffplay")
                            {
                                ffplay_volume_ind = child;
                                ffplay_timer1.Stop();
                            }
                        }
                        catch (Exception) { }
                    }
                }
            };
            ffplay_timer1.Interval = new TimeSpan(0, 0, 0, 0, 10);
            ffplay_timer1.IsEnabled = true;
            
        }
        #endregion

        #region panel view
        /// <summary>
        /// Toggles panel 0. It grows or shrinks its border and block by 135 px and shows or hides
        /// the extra fields. When opening, it resumes the path flash if the default path is still
        /// there and the link flash if the hint is still shown. Collapsing pauses only the path
        /// flash.
        /// </summary>
        private void Open1_Click(object sender, RoutedEventArgs e)
        {
            panel_v[0] = !panel_v[0];
            if (panel_v[0])
            {
                // Heights are changed relatively, so they stay right only if every open is matched
                // by a close.
                main_border1.Height += 135;
                main_block1.Height += 135;
                additional1.Visibility = Visibility.Visible;
                name_tb1.IsEnabled = true;
                if (exe_tb[0].Text == "C:\\ffmpeg\\ffmpeg.exe") exe_animation[0].Resume(exe_tb[0]);
                if (link_tb1.Text == FindResource("t_il").ToString()) link_animation[0].Resume(link_tb1);
            }
            else
            {
                main_border1.Height -= 135;
                main_block1.Height -= 135;
                additional1.Visibility = Visibility.Hidden;
                name_tb1.IsEnabled = false;
                exe_animation[0].Pause(exe_tb[0]);
            }
        }

        /// <summary>
        /// Panel for slot 1, which also holds slot 9's link (link_tb7, link_animation[5]). It grows
        /// by 175 px.
        /// </summary>
        private void Open2_Click(object sender, RoutedEventArgs e)
        {
            panel_v[1] = !panel_v[1];
            if (panel_v[1])
            {
                main_border2.Height += 175;
                main_block2.Height += 175;
                additional2.Visibility = Visibility.Visible;
                name_tb2.IsEnabled = true;
                if (exe_tb[1].Text == "C:\\ffmpeg\\ffmpeg.exe") exe_animation[1].Resume(exe_tb[1]);
                if (link_tb2.Text == FindResource("t_il").ToString()) link_animation[1].Resume(link_tb2);
                if (link_tb7.Text == FindResource("t_il").ToString()) link_animation[5].Resume(link_tb7);
            }
            else
            {
                main_border2.Height -= 175;
                main_block2.Height -= 175;
                additional2.Visibility = Visibility.Hidden;
                name_tb2.IsEnabled = false;
                exe_animation[1].Pause(exe_tb[1]);
            }
        }

        /// <summary>
        /// Panel for slot 3. It resizes main_border6, which Open6_Click also resizes, so both open
        /// gives +270 px. sec_rtmp is pushed down by the same 135 px.
        /// </summary>
        private void Open3_Click(object sender, RoutedEventArgs e)
        {
            panel_v[2] = !panel_v[2];
            if (panel_v[2])
            {
                main_border6.Height += 135;
                main_block6.Height += 135;
                sec_rtmp.Margin = new Thickness(0, 135, 0, 0);
                additional3.Visibility = Visibility.Visible;
                name_tb3.IsEnabled = true;
                if (exe_tb[3].Text == "C:\\ffmpeg\\ffmpeg.exe") exe_animation[3].Resume(exe_tb[3]);
                if (link_tb4.Text == FindResource("t_il").ToString()) link_animation[3].Resume(link_tb4);
            }
            else
            {
                main_border6.Height -= 135;
                main_block6.Height -= 135;
                sec_rtmp.Margin = new Thickness(0, 0, 0, 0);
                additional3.Visibility = Visibility.Hidden;
                name_tb3.IsEnabled = false;
                exe_animation[3].Pause(exe_tb[3]);
            }
        }

        /// <summary>
        /// Panel for slot 4, the first SRT target. It resizes main_border7, shared with
        /// Open7_Click, and pushes sec_srt down by the same amount.
        /// </summary>
        private void Open4_Click(object sender, RoutedEventArgs e)
        {
            panel_v[3] = !panel_v[3];
            if (panel_v[3])
            {
                main_border7.Height += 135;
                main_block7.Height += 135;
                sec_srt.Margin = new Thickness(0, 135, 0, 0);
                additional4.Visibility = Visibility.Visible;
                name_tb4.IsEnabled = true;
                if (exe_tb[4].Text == "C:\\ffmpeg\\ffmpeg.exe") exe_animation[4].Resume(exe_tb[4]);
            }
            else
            {
                main_border7.Height -= 135;
                main_block7.Height -= 135;
                sec_srt.Margin = new Thickness(0, 0, 0, 0);
                additional4.Visibility = Visibility.Hidden;
                name_tb4.IsEnabled = false;
                exe_animation[4].Pause(exe_tb[4]);
            }
        }

        /// <summary>
        /// Panel for slot 2, which also holds slot 10's link (link_tb8, link_animation[6]). It
        /// grows by 228 px.
        /// </summary>
        private void Open5_Click(object sender, RoutedEventArgs e)
        {
            panel_v[4] = !panel_v[4];
            if (panel_v[4])
            {
                main_border5.Height += 228;
                main_block5.Height += 228;
                additional5.Visibility = Visibility.Visible;
                name_tb5.IsEnabled = true;
                if (exe_tb[2].Text == "C:\\ffmpeg\\ffmpeg.exe") exe_animation[2].Resume(exe_tb[2]);
                if (link_tb3.Text == FindResource("t_il").ToString()) link_animation[2].Resume(link_tb3);
                if (link_tb8.Text == FindResource("t_il").ToString()) link_animation[6].Resume(link_tb8);
            }
            else
            {
                main_border5.Height -= 228;
                main_block5.Height -= 228;
                additional5.Visibility = Visibility.Hidden;
                name_tb5.IsEnabled = false;
                exe_animation[2].Pause(exe_tb[2]);
            }
        }

        /// <summary>
        /// Panel for slot 5. It shares main_border6 and main_block6 with Open3_Click.
        /// </summary>
        private void Open6_Click(object sender, RoutedEventArgs e)
        {
            panel_v[5] = !panel_v[5];
            if (panel_v[5])
            {
                main_border6.Height += 135;
                main_block6.Height += 135;
                additional6.Visibility = Visibility.Visible;
                name_tb6.IsEnabled = true;
                if (exe_tb[5].Text == "C:\\ffmpeg\\ffmpeg.exe") exe_animation[5].Resume(exe_tb[5]);
                if (link_tb6.Text == FindResource("t_il").ToString()) link_animation[4].Resume(link_tb6);
            }
            else
            {
                main_border6.Height -= 135;
                main_block6.Height -= 135;
                additional6.Visibility = Visibility.Hidden;
                name_tb6.IsEnabled = false;
                exe_animation[5].Pause(exe_tb[5]);
            }
        }
        #endregion
        #region api
        /// <summary>
        /// Returns the response body as text. The HTTP status is not checked, and network failures
        /// throw to the caller, which in GetConfigAsync means moving on to the next mirror.
        /// </summary>
        public static async Task<string> Get(string url)
        {
            using (HttpResponseMessage response = await _httpClient.GetAsync(url))
            {
                return await response.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// Shows ticker entry link_id, wrapping to 0 once it reaches link_count, and sets the next
        /// interval from that entry's "timer". A missing field or bad colour ends the tick before
        /// link_id++, so the same entry is tried again at the unchanged interval.
        /// </summary>
        private void LinkTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (link_id >= link_count)
                {
                    link_id = 0;
                }
                var temp_background_color = "#";
                var temp_text_color = "#";
                var background_color = ((JValue)program_config["ticker"][link_id]["background"]).ToString();
                var text_color = ((JValue)program_config["ticker"][link_id]["textcolor"]).ToString();
                // An empty colour becomes black: "" gives "#000000", and "ff8800" gives "#ff8800".
                temp_background_color += background_color != "" ? background_color : "000000";
                temp_text_color += text_color != "" ? text_color : "000000";

                var ticker_text = ((JValue)program_config["ticker"][link_id]["text"]).ToString();
                var timer = (int)program_config["ticker"][link_id]["timer"];
                var converter = new System.Windows.Media.BrushConverter();
                ticker.Content = ticker_text;
                try
                {
                    // An href that is not a valid URI keeps the previous link target.
                    ticker_link.NavigateUri = new Uri(((JValue)program_config["ticker"][link_id]["href"]).ToString());
                }
                catch (Exception) { }
                ticker.Background = (Brush)converter.ConvertFrom(temp_background_color);
                ticker.Foreground = (Brush)converter.ConvertFrom(temp_text_color);
                // "timer" is in milliseconds, so 5000 shows the entry for 5 s.
                ticker_timer.Interval = new TimeSpan(0, 0, 0, 0, timer);
                link_id++;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Downloads an image synchronously on the calling thread and returns a Bitmap.
        /// </summary>
        public System.Drawing.Image saveImage(string url)
        {
            var webRequest = WebRequest.Create(url);
            using (var webResponse = webRequest.GetResponse())
            using (var stream = webResponse.GetResponseStream())
            using (var webImage = System.Drawing.Image.FromStream(stream))
            {
                // An image read from a stream needs that stream for its whole life, so a copy
                // that does not is returned.
                return new System.Drawing.Bitmap(webImage);
            }
        }
        /// <summary>
        /// Encodes a GDI bitmap as BMP in memory and loads it as a WPF image. The seek back to 0 is
        /// needed because Save leaves the stream position at the end.
        /// </summary>
        public BitmapImage ConvertToImageSource(System.Drawing.Bitmap src)
        {
            MemoryStream ms = new MemoryStream();
            src.Save(ms, ImageFormat.Bmp);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            image.StreamSource = ms;
            image.EndInit();
            return image;
        }

        /// <summary>
        /// Tries each mirror in order. The first one whose body parses to a non-empty object wins,
        /// and the loop breaks. It then restarts the ticker and carousel from entry 0, shows the
        /// first of each at once and enables their timers.
        /// </summary>
        public async void GetConfigAsync()
        {
            for (int i = 0; i < config_url.Length; i++)
            {
                // A failed request or parse throws before the assignment, so program_config keeps
                // its last good value and the next mirror is tried. If every mirror fails, the
                // current ticker and banners go on unchanged.
                var old_program_config = program_config;
                try
                {
                    program_config = JObject.Parse(await Get(config_url[i]));
                }
                catch (Exception) { continue; }
                // An empty object does replace program_config but is not used. The next mirror is
                // tried, and banner_block_Click checks Count for this case.
                if (program_config.Count > 0)
                {
                    config_id = i;
                    link_id = 0;
                    banner_id = 0;
                    // The counts are cast from the "ticker" and "banners" arrays, so both keys
                    // must be present.
                    link_count = ((JArray)program_config["ticker"]).Count();
                    banner_count = ((JArray)program_config["banners"]).Count();

                    if (link_count > 0)
                    {
                        var temp_background_color = "#" + ((JValue)program_config["ticker"][link_id]["background"]).ToString();
                        var temp_text_color = "#" + ((JValue)program_config["ticker"][link_id]["textcolor"]).ToString();
                        var ticker_text = ((JValue)program_config["ticker"][link_id]["text"]).ToString();
                        // The first entry is shown here, and link_id becomes 1, so the first tick
                        // shows the second entry.
                        ticker_timer.IsEnabled = true;
                        ticker_timer.Interval = new TimeSpan(0, 0, 0, 0, (int)program_config["ticker"][link_id]["timer"]);
                        ticker.Visibility = Visibility.Visible;
                        ticker.Content = ticker_text;
                        try
                        {
                            ticker_link.NavigateUri = new Uri(((JValue)program_config["ticker"][link_id]["href"]).ToString());
                        }
                        catch (Exception) { }
                        var converter = new System.Windows.Media.BrushConverter();
                        ticker.Background = (System.Windows.Media.Brush)converter.ConvertFrom(temp_background_color);
                        ticker.Foreground = (System.Windows.Media.Brush)converter.ConvertFrom(temp_text_color);
                        link_id++;
                    }
                    else
                    {
                        // With an empty ticker array, the ticker is hidden and its timer stopped.
                        ticker_timer.IsEnabled = false;
                        ticker.Visibility = Visibility.Hidden;
                    }
                    if (banner_count > 0)
                    {
                        if (old_program_config != program_config)
                        {
                            // The image list is rebuilt in entry order, one image per entry, so it
                            // stays as long as banner_count.
                            banner_images.Clear();
                            for (int j = 0; j < banner_count; j++)
                            {
                                string url = ((JValue)program_config["banners"][j]["url"]).ToString();
                                // An entry with an empty url, or whose download fails, gets the
                                // bundled MainSlide, so banner_images stays parallel to the entries.
                                if (url != "")
                                {
                                    string img = img_url[config_id] + url;
                                    try
                                    {
                                        banner_images.Add(saveImage(img));
                                    }
                                    catch (Exception) { banner_images.Add(Properties.Resources.MainSlide); }
                                }
                                else banner_images.Add(Properties.Resources.MainSlide);
                            }
                        }
                        // Shows banner 0 at once, for its own "timer" milliseconds.
                        banner_timer.IsEnabled = true;
                        banner_timer.Interval = new TimeSpan(0, 0, 0, 0, (int)program_config["banners"][banner_id]["timer"]);
                        // The image is copied through a BMP stream. OnLoad makes WPF read the
                        // whole stream in EndInit, so the using block may dispose it right after.
                        using (MemoryStream ms = new MemoryStream())
                        {
                            banner_images[banner_id].Save(ms, ImageFormat.Bmp);
                            ms.Seek(0, SeekOrigin.Begin);
                            BitmapImage image = new BitmapImage();
                            image.BeginInit();
                            image.CacheOption = BitmapCacheOption.OnLoad;
                            image.StreamSource = ms;
                            image.EndInit();
                            banner_block.ImageSource = image;
                        }
                        // banner_id becomes 1 here, so the next tick shows banner 1, and a click
                        // in between opens banner 0's href.
                        banner_id++;
                    }
                    else
                    {
                        banner_timer.IsEnabled = false;
                        // With no banners, the bundled MainSlide is shown and the carousel stays
                        // off.
                        banner_block.ImageSource = ConvertToImageSource(Properties.Resources.MainSlide);
                    }
                    // Later mirrors are not tried once one has supplied a non-empty config.
                    break;
                }
            }
        }


        /// <summary>
        /// The first tick comes 10 s after load and changes the interval to 30 s. The config is
        /// therefore first fetched 10 s after start and then every 30 s.
        /// </summary>
        private void Config_update_timer_Tick(object sender, EventArgs e)
        {
            config_timer.Interval = new TimeSpan(0, 0, 30);
            GetConfigAsync();
        }
        #endregion

        #region content
        /// <summary>
        /// Placeholder pattern for the name boxes: the localized hint "sn_l" is shown in grey
        /// (100,100,100). Focus switches to dark text and clears the text only if it is exactly the
        /// hint.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            name_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (name_tb1.Text == FindResource("sn_l").ToString()) name_tb1.Text = "";
        }

        /// <summary>
        /// When empty, the hint comes back in grey, and the text is then trimmed. Input of only
        /// spaces passes the empty test, so it ends as "" with no hint restored.
        /// </summary>
        private void Name_tb1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (name_tb1.Text == "")
            {
                name_tb1.Text = FindResource("sn_l").ToString();
                name_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            name_tb1.Text = name_tb1.Text.Trim();
        }

        /// <summary>
        /// Same placeholder handling for slot 1's name box.
        /// </summary>
        private void Name_tb2_GotFocus(object sender, RoutedEventArgs e)
        {
            name_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (name_tb2.Text == FindResource("sn_l").ToString()) name_tb2.Text = "";
        }

        /// <summary>
        /// Same placeholder handling for slot 4's name box.
        /// </summary>
        private void Name_tb5_GotFocus(object sender, RoutedEventArgs e)
        {
            name_tb5.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (name_tb5.Text == FindResource("sn_l").ToString()) name_tb5.Text = "";
        }

        /// <summary>
        /// Same placeholder handling for slot 5's name box.
        /// </summary>
        private void Name_tb6_GotFocus(object sender, RoutedEventArgs e)
        {
            name_tb6.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (name_tb6.Text == FindResource("sn_l").ToString()) name_tb6.Text = "";
        }

        /// <summary>
        /// Same placeholder handling for slot 2's name box.
        /// </summary>
        private void Name_tb3_GotFocus(object sender, RoutedEventArgs e)
        {
            name_tb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (name_tb3.Text == FindResource("sn_l").ToString()) name_tb3.Text = "";
        }

        /// <summary>
        /// Same placeholder handling for slot 3's name box.
        /// </summary>
        private void Name_tb4_GotFocus(object sender, RoutedEventArgs e)
        {
            name_tb4.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (name_tb4.Text == FindResource("sn_l").ToString()) name_tb4.Text = "";
        }

        /// <summary>
        /// Restores the "sn_l" hint when empty, then trims.
        /// </summary>
        private void Name_tb2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (name_tb2.Text == "")
            {
                name_tb2.Text = FindResource("sn_l").ToString();
                name_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            name_tb2.Text = name_tb2.Text.Trim();
        }

        /// <summary>
        /// Restores the "sn_l" hint when empty, then trims.
        /// </summary>
        private void Name_tb5_LostFocus(object sender, RoutedEventArgs e)
        {
            if (name_tb5.Text == "")
            {
                name_tb5.Text = FindResource("sn_l").ToString();
                name_tb5.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            name_tb5.Text = name_tb5.Text.Trim();
        }

        /// <summary>
        /// Restores the "sn_l" hint when empty, then trims.
        /// </summary>
        private void Name_tb6_LostFocus(object sender, RoutedEventArgs e)
        {
            if (name_tb6.Text == "")
            {
                name_tb6.Text = FindResource("sn_l").ToString();
                name_tb6.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            name_tb6.Text = name_tb6.Text.Trim();
        }

        /// <summary>
        /// Restores the "sn_l" hint when empty, then trims.
        /// </summary>
        private void Name_tb3_LostFocus(object sender, RoutedEventArgs e)
        {
            if (name_tb3.Text == "")
            {
                name_tb3.Text = FindResource("sn_l").ToString();
                name_tb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            name_tb3.Text = name_tb3.Text.Trim();
        }

        /// <summary>
        /// Restores the "sn_l" hint when empty, then trims.
        /// </summary>
        private void Name_tb4_LostFocus(object sender, RoutedEventArgs e)
        {
            if (name_tb4.Text == "")
            {
                name_tb4.Text = FindResource("sn_l").ToString();
                name_tb4.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            name_tb4.Text = name_tb4.Text.Trim();
        }

        /// <summary>
        /// The source link box of slot 0 uses the localized hint "t_il". SaveSettings stores ""
        /// while the hint is showing.
        /// </summary>
        private void Link_tb1_GotFocus(object sender, RoutedEventArgs e)
        {
            link_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (link_tb1.Text == FindResource("t_il").ToString()) link_tb1.Text = "";
        }

        /// <summary>
        /// An empty box gets the hint back in grey. A real link stops the flash and turns black.
        /// The last branch runs only when the text is exactly the hint.
        /// </summary>
        private void Link_tb1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (link_tb1.Text == "")
            {
                link_tb1.Text = FindResource("t_il").ToString();
                link_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            else if (link_tb1.Text != FindResource("t_il").ToString())
            {
                link_animation[0].Pause(link_tb1);
                link_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
            else
            {
                link_tb1.Text = FindResource("t_il").ToString();
                link_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            link_tb1.Text = link_tb1.Text.Trim();
        }

        /// <summary>
        /// Path boxes treat the default ffmpeg path as their hint, but it is a real value too:
        /// SaveSettings stores it and StartProcess runs it.
        /// </summary>
        private void Exe_tb5_GotFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb5.Text == "C:\\ffmpeg\\ffmpeg.exe") exe_tb5.Text = "";
        }

        /// <summary>
        /// An empty path becomes the default path again. Path boxes change neither colour nor
        /// animation on focus.
        /// </summary>
        private void Exe_tb5_LostFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb5.Text == "") exe_tb5.Text = "C:\\ffmpeg\\ffmpeg.exe";
            exe_tb5.Text = exe_tb5.Text.Trim();
        }

        /// <summary>
        /// Clears slot 0's path box on focus only while it holds the default path.
        /// </summary>
        private void Exe_tb1_GotFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb1.Text == "C:\\ffmpeg\\ffmpeg.exe") exe_tb1.Text = "";
        }

        /// <summary>
        /// Restores the default path when slot 0's box is left empty. This box also supplies the
        /// ffmpeg path for the preview's volume meter.
        /// </summary>
        private void Exe_tb1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb1.Text == "") exe_tb1.Text = "C:\\ffmpeg\\ffmpeg.exe";
            exe_tb1.Text = exe_tb1.Text.Trim();
        }

        /// <summary>
        /// Link box of slot 1, with the "t_il" hint.
        /// </summary>
        private void Link_tb2_GotFocus(object sender, RoutedEventArgs e)
        {
            link_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (link_tb2.Text == FindResource("t_il").ToString()) link_tb2.Text = "";
        }

        /// <summary>
        /// Restores the hint when empty. Unlike link_tb1, it does not stop the flash or recolour a
        /// real link.
        /// </summary>
        private void Link_tb2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (link_tb2.Text == "")
            {
                link_tb2.Text = FindResource("t_il").ToString();
                link_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            link_tb2.Text = link_tb2.Text.Trim();
        }

        /// <summary>
        /// Link box of slot 9, with the "t_il" hint.
        /// </summary>
        private void Link_tb7_GotFocus(object sender, RoutedEventArgs e)
        {
            link_tb7.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (link_tb7.Text == FindResource("t_il").ToString()) link_tb7.Text = "";
        }

        /// <summary>
        /// Restores the "t_il" hint when empty, then trims.
        /// </summary>
        private void Link_tb7_LostFocus(object sender, RoutedEventArgs e)
        {
            if (link_tb7.Text == "")
            {
                link_tb7.Text = FindResource("t_il").ToString();
                link_tb7.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            link_tb7.Text = link_tb7.Text.Trim();
        }

        /// <summary>
        /// Key box shared by slots 1 and 9, which both build "link/key" from it. Its hint is "t_k".
        /// </summary>
        private void Key_tb1_GotFocus(object sender, RoutedEventArgs e)
        {
            key_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (key_tb1.Text == FindResource("t_k").ToString()) key_tb1.Text = "";
        }

        /// <summary>
        /// Restores the "t_k" hint when empty, then trims.
        /// </summary>
        private void Key_tb1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (key_tb1.Text == "")
            {
                key_tb1.Text = FindResource("t_k").ToString();
                key_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            key_tb1.Text = key_tb1.Text.Trim();
        }

        /// <summary>
        /// Clears slot 1's path box on focus only while it holds the default path.
        /// </summary>
        private void Exe_tb2_GotFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb2.Text == "C:\\ffmpeg\\ffmpeg.exe") exe_tb2.Text = "";
        }

        /// <summary>
        /// Restores the default path when slot 1's box is left empty.
        /// </summary>
        private void Exe_tb2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb2.Text == "") exe_tb2.Text = "C:\\ffmpeg\\ffmpeg.exe";
            exe_tb2.Text = exe_tb2.Text.Trim();
        }

        /// <summary>
        /// Link box of slot 2, with the "t_il" hint.
        /// </summary>
        private void Link_tb3_GotFocus(object sender, RoutedEventArgs e)
        {
            link_tb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (link_tb3.Text == FindResource("t_il").ToString()) link_tb3.Text = "";
        }

        /// <summary>
        /// Restores the "t_il" hint when empty, then trims.
        /// </summary>
        private void Link_tb3_LostFocus(object sender, RoutedEventArgs e)
        {
            if (link_tb3.Text == "")
            {
                link_tb3.Text = FindResource("t_il").ToString();
                link_tb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            link_tb3.Text = link_tb3.Text.Trim();
        }

        /// <summary>
        /// Link box of slot 10, with the "t_il" hint.
        /// </summary>
        private void Link_tb8_GotFocus(object sender, RoutedEventArgs e)
        {
            link_tb8.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (link_tb8.Text == FindResource("t_il").ToString()) link_tb8.Text = "";
        }

        /// <summary>
        /// Restores the "t_il" hint when empty, then trims.
        /// </summary>
        private void Link_tb8_LostFocus(object sender, RoutedEventArgs e)
        {
            if (link_tb8.Text == "")
            {
                link_tb8.Text = FindResource("t_il").ToString();
                link_tb8.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            link_tb8.Text = link_tb8.Text.Trim();
        }

        /// <summary>
        /// Key box of slot 2. Slot 2 appends it to link_tb3 with no slash.
        /// </summary>
        private void Key_tb2_GotFocus(object sender, RoutedEventArgs e)
        {
            key_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (key_tb2.Text == FindResource("t_k").ToString()) key_tb2.Text = "";
        }

        /// <summary>
        /// Restores the "t_k" hint when empty, then trims.
        /// </summary>
        private void Key_tb2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (key_tb2.Text == "")
            {
                key_tb2.Text = FindResource("t_k").ToString();
                key_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            key_tb2.Text = key_tb2.Text.Trim();
        }

        /// <summary>
        /// Clears slot 2's path box on focus only while it holds the default path.
        /// </summary>
        private void Exe_tb3_GotFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb3.Text == "C:\\ffmpeg\\ffmpeg.exe") exe_tb3.Text = "";
        }

        /// <summary>
        /// Restores the default path when slot 2's box is left empty.
        /// </summary>
        private void Exe_tb3_LostFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb3.Text == "") exe_tb3.Text = "C:\\ffmpeg\\ffmpeg.exe";
            exe_tb3.Text = exe_tb3.Text.Trim();
        }

        /// <summary>
        /// Link box of slot 3, a full target URL with no separate key.
        /// </summary>
        private void Link_tb4_GotFocus(object sender, RoutedEventArgs e)
        {
            link_tb4.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (link_tb4.Text == FindResource("t_il").ToString()) link_tb4.Text = "";
        }

        /// <summary>
        /// Same three cases as link_tb1, except that the hint branch only recolours.
        /// </summary>
        private void Link_tb4_LostFocus(object sender, RoutedEventArgs e)
        {
            if (link_tb4.Text == "")
            {
                link_tb4.Text = FindResource("t_il").ToString();
                link_tb4.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            else if (link_tb4.Text != FindResource("t_il").ToString())
            {
                link_animation[3].Pause(link_tb4);
                link_tb4.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
            else link_tb4.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            link_tb4.Text = link_tb4.Text.Trim();
        }

        /// <summary>
        /// Clears slot 3's path box on focus only while it holds the default path.
        /// </summary>
        private void Exe_tb4_GotFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb4.Text == "C:\\ffmpeg\\ffmpeg.exe") exe_tb4.Text = "";
        }

        /// <summary>
        /// Restores the default path when slot 3's box is left empty.
        /// </summary>
        private void Exe_tb4_LostFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb4.Text == "") exe_tb4.Text = "C:\\ffmpeg\\ffmpeg.exe";
            exe_tb4.Text = exe_tb4.Text.Trim();
        }

        /// <summary>
        /// SRT address of slot 4, with the hint "t_ipa". SaveSettings stores "" while the hint is
        /// showing.
        /// </summary>
        private void Ip_tb1_GotFocus(object sender, RoutedEventArgs e)
        {
            ip_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (ip_tb1.Text == FindResource("t_ipa").ToString()) ip_tb1.Text = "";
        }

        /// <summary>
        /// Restores the "t_ipa" hint when empty, then trims.
        /// </summary>
        private void Ip_tb1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ip_tb1.Text == "")
            {
                ip_tb1.Text = FindResource("t_ipa").ToString();
                ip_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            ip_tb1.Text = ip_tb1.Text.Trim();
        }

        /// <summary>
        /// SRT port of slot 4, with the hint "t_en".
        /// </summary>
        private void Srt_tb1_GotFocus(object sender, RoutedEventArgs e)
        {
            srt_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (srt_tb1.Text == FindResource("t_en").ToString()) srt_tb1.Text = "";
        }

        /// <summary>
        /// Restores the "t_en" hint when empty, then trims.
        /// </summary>
        private void Srt_tb1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (srt_tb1.Text == "")
            {
                srt_tb1.Text = FindResource("t_en").ToString();
                srt_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            srt_tb1.Text = srt_tb1.Text.Trim();
        }

        /// <summary>
        /// The latency hint is the literal "Enter value", not a resource. SaveSettings stores
        /// whatever text is shown, hint included.
        /// </summary>
        private void Latency_tb1_GotFocus(object sender, RoutedEventArgs e)
        {
            latency_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (latency_tb1.Text == "Enter value") latency_tb1.Text = "";
        }

        /// <summary>
        /// Restores "Enter value" when empty, then trims.
        /// </summary>
        private void Latency_tb1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (latency_tb1.Text == "")
            {
                latency_tb1.Text = "Enter value";
                latency_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            latency_tb1.Text = latency_tb1.Text.Trim();
        }

        /// <summary>
        /// The bandwidth box uses the same literal hint as latency, and its text goes into the SRT
        /// URL as maxbw.
        /// </summary>
        private void Bw_tb1_GotFocus(object sender, RoutedEventArgs e)
        {
            bw_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (bw_tb1.Text == "Enter value") bw_tb1.Text = "";
        }

        /// <summary>
        /// Restores "Enter value" when empty, then trims.
        /// </summary>
        private void Bw_tb1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (bw_tb1.Text == "")
            {
                bw_tb1.Text = "Enter value";
                bw_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            bw_tb1.Text = bw_tb1.Text.Trim();
        }
        #endregion

        #region open_file

        /// <summary>
        /// Opens a file dialog filtered to .exe when type is "exe", otherwise to .txt and .ffc.
        /// Only a confirmed choice changes the box, so cancelling leaves the text as it was.
        /// </summary>
        public void GetPath(TextBox textBox, String type)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            if (type == "exe")
            {
                openFileDialog1.Filter = "Exe Files (.exe)|*.exe";
                openFileDialog1.FilterIndex = 1;
            }
            else
            {
                openFileDialog1.Filter = "txt files (*.txt;*.ffc)|*.txt;*.ffc";
                openFileDialog1.FilterIndex = 1;
            }
            if (openFileDialog1.ShowDialog() == true)
            {
                textBox.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Stops the flash and blackens the path even when the dialog was cancelled.
        /// </summary>
        private void Open_exe1_Click(object sender, RoutedEventArgs e)
        {
            GetPath(exe_tb1, "exe");
            exe_animation[0].Pause(exe_tb[0]);
            exe_tb[0].Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        }

        /// <summary>
        /// Picks slot 1's ffmpeg path and stops its flash.
        /// </summary>
        private void Open_exe2_Click(object sender, RoutedEventArgs e)
        {
            GetPath(exe_tb2, "exe");
            exe_animation[1].Pause(exe_tb[1]);
            exe_tb[1].Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        }

        /// <summary>
        /// Picks slot 2's ffmpeg path and stops its flash.
        /// </summary>
        private void Open_exe3_Click(object sender, RoutedEventArgs e)
        {
            GetPath(exe_tb3, "exe");
            exe_animation[2].Pause(exe_tb[2]);
            exe_tb[2].Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        }

        /// <summary>
        /// Picks slot 3's ffmpeg path and stops its flash.
        /// </summary>
        private void Open_exe4_Click(object sender, RoutedEventArgs e)
        {
            GetPath(exe_tb4, "exe");
            exe_animation[3].Pause(exe_tb[3]);
            exe_tb[3].Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        }

        /// <summary>
        /// Picks slot 4's ffmpeg path and stops its flash.
        /// </summary>
        private void Open_exe5_Click(object sender, RoutedEventArgs e)
        {
            GetPath(exe_tb5, "exe");
            exe_animation[4].Pause(exe_tb[4]);
            exe_tb[4].Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        }
        #endregion

        #region https_channels
        /// <summary>
        /// Launches one slot's ffmpeg from a one-shot timer 1 s later. Stderr progress feeds the
        /// labels and new_str. A second one-shot timer 15 s after the call marks the slot enabled
        /// and checks that the PID lives. If it does, any PID stored by an earlier run is killed
        /// and the current one saved; if not, RestartProcess takes over.
        /// </summary>
        public void StartProcess(int index)
        {
            try
            {
                DispatcherTimer StartTimer = new DispatcherTimer();
                StartTimer.Tick += (sender, e) =>
                {
                    StartTimer.Stop();
                    // The path comes from the slot's own box for 0–6.
                    string exe = exe_tb[index].Text;
                    if (index == 9)
                    {
                        // exe_tb holds only throwaway text boxes at indexes 8–10, so slots 9
                        // and 10 borrow the ffmpeg paths of slots 1 and 2, whose panels they share.
                        exe = exe_tb[1].Text;
                    }
                    else if (index == 10) exe = exe_tb[2].Text;
                    string arg = "";
                    // The status turns green before the launch and returns to red if Start throws.
                    changeStatusLabel(index, 1);
                    if (index == 0)
                    {
                        string flow = "";
                        // Flow type 0 reads the input at its native rate, and 1 and 2 choose UDP
                        // or TCP transport for RTSP.
                        if (flow_type.SelectedIndex == 0) flow = "-re";
                        else if (flow_type.SelectedIndex == 1) flow = "-rtsp_transport udp";
                        else if (flow_type.SelectedIndex == 2) flow = "-rtsp_transport tcp";
                        arg = flow + " -i \"" + link_tb1.Text + "\" -c copy -f flv \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
                    }
                    else if (index == 1) arg = "-i \"rtmp://127.0.0.1/live/" + stream_name.Text + "\" -c:v copy -c:a aac -b:a 128k -f flv \"" + link_tb2.Text + "/" + key_tb1.Text + "\"";
                    else if (index == 2) arg = "-i \"rtmp://127.0.0.1/live/" + stream_name.Text + "\" -c:v copy -c:a aac -b:a 128k -f flv \"" + link_tb3.Text + key_tb2.Text + "\"";
                    else if (index == 3) arg = "-i \"rtmp://127.0.0.1/live/" + stream_name.Text + "\" -c:v copy -c:a aac -b:a 128k -f flv \"" + link_tb4.Text + "\"";
                    else if (index == 4)
                    {
                        // A stream id is added only when the box is not empty. The mode is always
                        // added: combo index 0 gives caller, 1 listener, and any other value
                        // rendezvous.
                        string streamid = streamid_1.Text;
                        string mode = "&mode=";
                        if (streamid != "") streamid = "&streamid=" + streamid;
                        if (mode_1.SelectedIndex == 0) mode += "caller";
                        else if (mode_1.SelectedIndex == 1) mode += "listener";
                        else mode += "rendezvous";
                        arg = "-i \"rtmp://127.0.0.1/live/" + stream_name.Text + "\" -c copy -f mpegts \"srt://" + ip_tb1.Text + ":" + srt_tb1.Text + "?pkt_size=1316&latency=" + latency_tb1.Text + "&transtype=live&maxbw=" + bw_tb1.Text + streamid + mode + "\"";
                    }
                    else if (index == 5) arg = "-i \"rtmp://127.0.0.1/live/" + stream_name.Text + "\" -c:v copy -c:a aac -b:a 128k -f flv \"" + link_tb6.Text + "\"";
                    else if (index == 6)
                    {
                        // Slot 6 builds the same SRT URL from the second SRT panel's controls.
                        string streamid = streamid_2.Text;
                        string mode = "&mode=";
                        if (streamid != "") streamid = "&streamid=" + streamid;
                        if (mode_2.SelectedIndex == 0) mode += "caller";
                        else if (mode_2.SelectedIndex == 1) mode += "listener";
                        else mode += "rendezvous";
                        arg = "-i \"rtmp://127.0.0.1/live/" + stream_name.Text + "\" -c copy -f mpegts \"srt://" + ip_tb2.Text + ":" + srt_tb2.Text + "?pkt_size=1316&latency=" + latency_tb2.Text + "&transtype=live&maxbw=" + bw_tb2.Text + streamid + mode + "\"";
                    }
                    else if (index == 9) arg = "-i \"rtmp://127.0.0.1/live/" + stream_name.Text + "\" -c:v copy -c:a aac -b:a 128k -f flv \"" + link_tb7.Text + "/" + key_tb1.Text + "\"";
                    else if (index == 10) arg = "-i \"rtmp://127.0.0.1/live/" + stream_name.Text + "\" -c:v copy -c:a aac -b:a 128k -f flv \"" + link_tb8.Text + key_tb3.Text + "\"";

                    Process process = new Process();
                    // Both output streams are redirected and read asynchronously below, so the
                    // child never stalls on a full pipe. Progress comes from stderr, where ffmpeg
                    // prints it.
                    ProcessStartInfo ffmpeg = new ProcessStartInfo()
                    {
                        FileName = exe,
                        Arguments = arg,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true
                    };
                    process.StartInfo = ffmpeg;
                    try
                    {
                        process.Start();
                    }
                    catch (Exception)
                    {
                        // A wrong or empty ffmpeg path fails here; the slot shows stopped and
                        // keeps no PID, so Start can be pressed again.
                        changeStatusLabel(index, 0);
                        return;
                    }
                    // The PID is recorded only after a successful start. KillProcess, the Start
                    // guards and the 15 s check all rely on it.
                    proc_id[index] = process.Id;
                    // Runs on a background thread for each stderr line. It stores the line for the
                    // error tick and posts label updates to the UI thread, because controls may
                    // only be touched there.
                    process.ErrorDataReceived += new DataReceivedEventHandler((s, ee) =>
                    {
                        if (!String.IsNullOrEmpty(ee.Data))
                        {
                            new_str[index] = ee.Data;
                            if (proc_id[index] != 0)
                            {
                                // The line is split on single spaces. The fps value is the token
                                // after the one containing "fps=", so "fps= 25" shows "fps:25".
                                // The bitrate token has "=" replaced by ":", so
                                // "bitrate=838.9kbits/s" shows "bitrate:838.9kbits/s".
                                string[] line = new_str[index].Split(' ');
                                int fps_index = 0, bitrate_index = 0, temp;
                                for (int i = 0; i < line.Length; i++)
                                {
                                    if (line[i].IndexOf("fps=") != -1) fps_index = i + 1;
                                    else if (line[i].IndexOf("bitrate=") != -1) bitrate_index = i;
                                }
                                // A value that is not an integer, such as "24.5", fails the parse
                                // and leaves the fps label as it was. fps_index 0 means no "fps="
                                // token was found.
                                bool fps_is_number = int.TryParse(line[fps_index], out temp);
                                if (fps_index != 0 & fps_is_number == true) Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { fps_lb[index].Content = "fps:" + line[fps_index]; }));
                                if (bitrate_index != 0) Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { bitrate_lb[index].Content = line[bitrate_index].Replace("=", ":"); }));
                            }
                        }
                    });
                    // Stdout is read only so its pipe keeps draining.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                };
                // The launch waits one tick of 1 s. The timer stops itself on its first tick.
                StartTimer.Interval = new TimeSpan(0, 0, 0, 1);
                StartTimer.IsEnabled = true;

                // Fires 15 s after StartProcess, which is 14 s after the launch. Only from then on
                // do the error check and RestartProcess act on the slot.
                DispatcherTimer CheckTimer = new DispatcherTimer();
                CheckTimer.Tick += (s, ee) =>
                {
                    enable[index] = true;
                    CheckTimer.Stop();
                    try
                    {
                        // GetProcessById throws when the PID is not running. The current relay
                        // failing this lookup sends the slot to RestartProcess.
                        Process.GetProcessById(proc_id[index]);
                        // The PID stored by the previous run for this slot is killed with its
                        // children. It is then replaced by the current PID, so a later run can
                        // clean up a relay left running after an abrupt exit. A previous PID that
                        // is no longer running is only skipped, and one that is the current relay
                        // (stored by the check of a start that was stopped within 15 s) is kept.
                        int old_proc = Convert.ToInt32(restrimer.Properties.Settings.Default.proc_id[index]);
                        try
                        {
                            Process.GetProcessById(old_proc);
                            if (old_proc != 0 && old_proc != proc_id[index])
                            {
                                KillProcessAndChildrens(old_proc);
                            }
                        }
                        catch (Exception) { }
                        // The running PID is stored and saved at once, so getSettings can kill it
                        // on the next start if the app ends without stopping it.
                        restrimer.Properties.Settings.Default.proc_id[index] = proc_id[index].ToString();
                        restrimer.Properties.Settings.Default.Save();
                    }
                    catch (Exception)
                    {
                        // A relay that died within its first seconds is restarted or stopped
                        // according to its restart box.
                        RestartProcess(index);
                    }
                };
                CheckTimer.Interval = new TimeSpan(0, 0, 0, 15);
                CheckTimer.IsEnabled = true;
                // Creates the disabled 25-minute stop timer for this slot.
                createStopTimer(index);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Starts slot 0 when it has no PID and is not in its 5 s lockout after Stop. The kill
        /// first clears any leftover process and resets the labels. The preview is then reopened,
        /// because it plays the stream this slot produces.
        /// </summary>
        private void Start_1_Click(object sender, RoutedEventArgs e)
        {
            if (proc_id[0] == 0 && !active[0])
            {
                KillProcess(0);
                changeStatusLabel(0, 0);
                StartProcess(0);
                try
                {
                    ffplay_timer.Stop();
                    ffplay_timer1.Stop();
                    KillProcessAndChildrens(ffplay_volume_ind.Id);
                    KillProcessAndChildrens(ffplay.Id);
                }
                catch (Exception) { }
                // Plays with sound when volume is on. Otherwise "-an" mutes the preview.
                string args = "-noborder -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/"+stream_name.Text+"\"";
                if (!volume)
                {
                    args = "-noborder -an -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
                }
                openFfplay(args);
            }
        }

        /// <summary>
        /// Same guard and launch for slot 1, without touching the player.
        /// </summary>
        private void Start_2_Click(object sender, RoutedEventArgs e)
        {
            if (proc_id[1] == 0 && !active[1])
            {
                KillProcess(1);
                changeStatusLabel(1, 0);
                StartProcess(1);
            }
        }

        /// <summary>
        /// Same guard and launch for slot 2.
        /// </summary>
        private void Start_3_Click(object sender, RoutedEventArgs e)
        {
            if (proc_id[2] == 0 && !active[2])
            {
                KillProcess(2);
                changeStatusLabel(2, 0);
                StartProcess(2);
            }
        }
        /// <summary>
        /// Same guard and launch for slot 3.
        /// </summary>
        private void Start_4_Click(object sender, RoutedEventArgs e)
        {
            if (proc_id[3] == 0 && !active[3])
            {
                KillProcess(3);
                changeStatusLabel(3, 0);
                StartProcess(3);
            }
        }

        /// <summary>
        /// Same guard and launch for slot 4.
        /// </summary>
        private void Start_5_Click(object sender, RoutedEventArgs e)
        {
            if (proc_id[4] == 0 && !active[4])
            {
                KillProcess(4);
                changeStatusLabel(4, 0);
                StartProcess(4);
            }
        }

        /// <summary>
        /// Stops a slot and resets its labels. enable is cleared first, so RestartProcess will not
        /// relaunch it. A PID that is no longer running is still cleared, and so is the stored one,
        /// so the next start's check finds "0" as on a fresh start.
        /// </summary>
        public void KillProcess(int i)
        {
            enable[i] = false;
            // The setting is changed in memory here. It is written when something later calls
            // Save.
            restrimer.Properties.Settings.Default.proc_id[i] = "0";
            changeStatusLabel(i, 0);
            fps_lb[i].Content = "fps: 0";
            bitrate_lb[i].Content = "bitrate: 0";
            try
            {
                // Throws when the PID is not running, in which case only the PID is cleared.
                Process.GetProcessById(proc_id[i]);
                KillProcessAndChildrens(proc_id[i]);
                proc_id[i] = 0;
                // Stopping slot 0 also kills the volume-meter pipeline, but the preview ffplay is
                // left to the error tick's liveness check.
                if(i== 0)
                {
                    KillProcessAndChildrens(ffplay_volume_ind.Id);
                }
            }
            catch (Exception)
            {
                proc_id[i] = 0;
            }
        }
        /// <summary>
        /// Clears the saved PID, then relaunches the slot if its restart box is checked and the
        /// slot was enabled, or if it is slot 8 with a PID. Otherwise it stops the slot. For slot 0
        /// it also kills and reopens both preview processes.
        /// </summary>
        public void RestartProcess(int index)
        {
            try
            {
                restrimer.Properties.Settings.Default.proc_id[index] = "0";
            }
            catch (Exception)
            {
                // When the saved list is shorter than the index, the indexer throws and the entry
                // is inserted instead.
                restrimer.Properties.Settings.Default.proc_id.Insert(index, "0");
            }
            restrimer.Properties.Settings.Default.Save();
            // KillProcess clears enable, so a relaunched slot is skipped by the error check until
            // its own 15 s check sets enable again.
            if ((restart_cb[index].IsChecked == true && enable[index]) || (index == 8 && proc_id[index] != 0))
            {
                KillProcess(index);
                // Orange "restart" status. StartProcess turns it green 1 s later when it launches.
                changeStatusLabel(index, 2);
                StartProcess(index);
            }           
            else
            {
                KillProcess(index);
                changeStatusLabel(index, 0);
            }

            if(index== 0)
            {
                try
                {
                    ffplay_timer.Stop();
                    ffplay_timer1.Stop();
                    KillProcessAndChildrens(ffplay_volume_ind.Id);
                    KillProcessAndChildrens(ffplay.Id);
                }
                catch (Exception) { }
                string args = "-noborder -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
                if (!volume)
                {
                    args = "-noborder -an -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
                }
                openFfplay(args);
            }
        }

        /// <summary>
        /// Arms the 5 s lockout before killing, so the Start button cannot relaunch the slot at
        /// once.
        /// </summary>
        private void Stop_1_Click(object sender, RoutedEventArgs e)
        {
            createDemoTimer(0);
            active[0] = true;
            KillProcess(0);
        }

        /// <summary>
        /// Stops slot 1 with the 5 s lockout.
        /// </summary>
        private void Stop_2_Click(object sender, RoutedEventArgs e)
        {
            createDemoTimer(1);
            active[1] = true;
            KillProcess(1);
        }

        /// <summary>
        /// Stops slot 2 with the 5 s lockout.
        /// </summary>
        private void Stop_3_Click(object sender, RoutedEventArgs e)
        {
            createDemoTimer(2);
            active[2] = true;
            KillProcess(2);
        }

        /// <summary>
        /// Stops slot 3 with the 5 s lockout.
        /// </summary>
        private void Stop_4_Click(object sender, RoutedEventArgs e)
        {
            createDemoTimer(3);
            active[3] = true;
            KillProcess(3);
        }

        /// <summary>
        /// Stops slot 4 with the 5 s lockout.
        /// </summary>
        private void Stop_5_Click(object sender, RoutedEventArgs e)
        {
            createDemoTimer(4);
            active[4] = true;
            KillProcess(4);
        }

        /// <summary>
        /// Stops slot 5 with the 5 s lockout.
        /// </summary>
        private void Stop_6_Click(object sender, RoutedEventArgs e)
        {
            createDemoTimer(5);
            active[5] = true;
            KillProcess(5);
        }

        /// <summary>
        /// Stops slot 6 with the 5 s lockout.
        /// </summary>
        private void Stop_7_Click(object sender, RoutedEventArgs e)
        {
            createDemoTimer(6);
            active[6] = true;
            KillProcess(6);
        }

        /// <summary>
        /// Kills a process and, depth first, every process whose ParentProcessID points to it. The
        /// children are listed through WMI before the parent is killed. Only ArgumentException,
        /// raised for a PID that is not running, is caught here, so other failures reach the
        /// caller.
        /// </summary>
        private void KillProcessAndChildrens(int pid)
        {
            ManagementObjectSearcher processSearcher = new ManagementObjectSearcher("Select * From Win32_Process Where ParentProcessID=" + pid);
            ManagementObjectCollection processCollection = processSearcher.Get();
            try
            {
                Process proc = Process.GetProcessById(pid);
                if (!proc.HasExited)
                {
                    proc.Kill();
                }
            }
            catch (ArgumentException) { }

            if (processCollection != null)
            {
                foreach (ManagementObject mo in processCollection)
                {
                    KillProcessAndChildrens(Convert.ToInt32(mo["ProcessID"])); //kill child processes(also kills childrens of childrens etc.)
                }
            }
        }

        /// <summary>
        /// Colours a status label and its border by index: 0 red "stop", 1 green "start", any other
        /// value orange "restart". The label texts come from the language dictionary.
        /// </summary>
        private void changeStatusLabel(int i, int status_i)
        {
            var converter = new System.Windows.Media.BrushConverter();
            if (status_i == 0)
            {
                status[i].Content = FindResource("stop_l").ToString();
                status[i].Background = (Brush)converter.ConvertFrom("#ca2b2a");
                sBorder[i].Background = (Brush)converter.ConvertFrom("#ca2b2a");
                sBorder[i].BorderBrush = (Brush)converter.ConvertFrom("#ca2b2a");
            }
            else if (status_i == 1)
            {
                status[i].Content = FindResource("start_l").ToString();
                status[i].Background = (Brush)converter.ConvertFrom("#FF52AE61");
                sBorder[i].Background = (Brush)converter.ConvertFrom("#FF52AE61");
                sBorder[i].BorderBrush = (Brush)converter.ConvertFrom("#FF52AE61");
            }
            else
            {
                status[i].Content = FindResource("restart_l").ToString();
                status[i].Background = (Brush)converter.ConvertFrom("#FFFF8B00");
                sBorder[i].Background = (Brush)converter.ConvertFrom("#FFFF8B00");
                sBorder[i].BorderBrush = (Brush)converter.ConvertFrom("#FFFF8B00");
            }
        }
        #endregion

        #region close_window
        /// <summary>
        /// Saves the form first. On a session end it kills every relay slot that is enabled or has
        /// a PID, without asking and without stopping nginx. Otherwise it asks for confirmation,
        /// defaulting to No. Yes stops nginx, the player and every relay and then shuts down; No
        /// cancels the close.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            SaveSettings();
            if (systemShutdown)
            {
                // Indexes 7 and 8 are skipped because they are nginx and the player, not ffmpeg
                // slots.
                for (int i = 0; i < 11; i++)
                {
                    if (i <= 6 || i >= 9)
                    {
                        if(enable[i] || proc_id[i] != 0)
                        {
                            KillProcess(i);
                        }
                    }
                }
            }
            else
            {
                if (System.Windows.MessageBox.Show(FindResource("m_ask").ToString(), FindResource("m_lo").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    try
                    {
                        // Throws when nginx is not running. The player is stopped only inside this
                        // try, so only when the nginx PID is still alive.
                        Process.GetProcessById(nginx_id);
                        KillProcessAndChildrens(nginx_id);
                        if (playerEnable)
                        {
                            try
                            {
                                KillProcessAndChildrens(ffplay_volume_ind.Id);
                                KillProcessAndChildrens(ffplay.Id);
                            }
                            catch (Exception) { }
                            playerEnable = false;
                            changeStatusLabel(8, 0);
                        }
                    }
                    catch (Exception) { }
                    // Runs nginx's own stop command as well as the PID kill above.
                    StopNginx();
                    for (int i = 0; i < 11; i++)
                    {
                        if (i <= 6 || i >= 9)
                        {
                                // Every relay slot is stopped, whether or not it was running.
                                KillProcess(i);
                        }
                    }
                    Application.Current.Shutdown();
                }
                else e.Cancel = true;
            }
        }
        #endregion

        #region first_start
        /// <summary>
        /// Creates the named mutex, asking for initial ownership. It returns true when another
        /// process already owned it, meaning this is a second instance.
        /// </summary>
        public  bool checkApp()
        {
            mtx = new System.Threading.Mutex(true, "Lantanix Restrimer", out onlyInstance);
            if (!onlyInstance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the form into Settings and saves. Hint texts are stored as "" so getSettings
        /// shows the hint again. Key boxes showing their hint keep their previously saved value.
        /// Everything is in one try, so an exception skips the remaining writes and the Save.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                for (int i = 0; i < 11; i++)
                {
                    if (i <= 6 || i >= 9) {
                        restrimer.Properties.Settings.Default.exe[i] = exe_tb[i].Text;
                        // i < 7 is tested first, so name_tb, which has only nine entries, is never
                        // indexed at 9 or 10.
                        if (i < 7 && name_tb[i].Text != FindResource("sn_l").ToString()) restrimer.Properties.Settings.Default.name[i] = name_tb[i].Text;
                        else restrimer.Properties.Settings.Default.name[i] = "";
                        // Nullable bool ToString gives "True" or "False", which getSettings
                        // compares with "True".
                        restrimer.Properties.Settings.Default.restart[i] = restart_cb[i].IsChecked.ToString();
                        restrimer.Properties.Settings.Default.autostart[i] = autostart_cb[i].IsChecked.ToString();
                    }
                }
                restrimer.Properties.Settings.Default.flow_type = flow_type.SelectedIndex.ToString();
                restrimer.Properties.Settings.Default.stream_name = stream_name.Text;
                if (key_tb1.Text != FindResource("t_k").ToString()) restrimer.Properties.Settings.Default.key[0] = key_tb1.Text;
                if (key_tb2.Text != FindResource("t_k").ToString()) restrimer.Properties.Settings.Default.key[1] = key_tb2.Text;
                if (link_tb1.Text != FindResource("t_il").ToString()) restrimer.Properties.Settings.Default.link[0] = link_tb1.Text;
                else restrimer.Properties.Settings.Default.link[0] = "";
                if (link_tb2.Text != FindResource("t_il").ToString()) restrimer.Properties.Settings.Default.link[1] = link_tb2.Text;
                else restrimer.Properties.Settings.Default.link[1] = "";
                if (link_tb3.Text != FindResource("t_il").ToString()) restrimer.Properties.Settings.Default.link[2] = link_tb3.Text;
                else restrimer.Properties.Settings.Default.link[2] = "";
                if (link_tb4.Text != FindResource("t_il").ToString()) restrimer.Properties.Settings.Default.link[3] = link_tb4.Text;
                else restrimer.Properties.Settings.Default.link[3] = "";
                if (link_tb6.Text != FindResource("t_il").ToString()) restrimer.Properties.Settings.Default.link[4] = link_tb6.Text;
                else restrimer.Properties.Settings.Default.link[4] = "";
                if (link_tb7.Text != FindResource("t_il").ToString()) restrimer.Properties.Settings.Default.link[9] = link_tb7.Text;
                else restrimer.Properties.Settings.Default.link[9] = "";
                if (link_tb8.Text != FindResource("t_il").ToString()) restrimer.Properties.Settings.Default.link[10] = link_tb8.Text;
                else restrimer.Properties.Settings.Default.link[10] = "";
                if (ip_tb1.Text != FindResource("t_ipa").ToString()) restrimer.Properties.Settings.Default.ip[0] = ip_tb1.Text;
                else restrimer.Properties.Settings.Default.ip[0] = "";
                if (srt_tb1.Text != FindResource("t_en").ToString()) restrimer.Properties.Settings.Default.port_srt[0] = srt_tb1.Text;
                else restrimer.Properties.Settings.Default.port_srt[0] = "";
                restrimer.Properties.Settings.Default.latency[0] = latency_tb1.Text;
                restrimer.Properties.Settings.Default.bw[0] = bw_tb1.Text;
                if (ip_tb2.Text != FindResource("t_ipa").ToString()) restrimer.Properties.Settings.Default.ip[1] = ip_tb2.Text;
                else restrimer.Properties.Settings.Default.ip[1] = "";
                if (srt_tb2.Text != FindResource("t_en").ToString()) restrimer.Properties.Settings.Default.port_srt[1] = srt_tb2.Text;
                else restrimer.Properties.Settings.Default.port_srt[1] = "";
                restrimer.Properties.Settings.Default.latency[1] = latency_tb2.Text;
                restrimer.Properties.Settings.Default.bw[1] = bw_tb2.Text;
                restrimer.Properties.Settings.Default.streamid[0] = streamid_1.Text;
                restrimer.Properties.Settings.Default.streamid[1] = streamid_2.Text;
                restrimer.Properties.Settings.Default.mode[0] = mode_1.SelectedIndex.ToString();
                restrimer.Properties.Settings.Default.mode[1] = mode_2.SelectedIndex.ToString();
                restrimer.Properties.Settings.Default.player_exe = exe_ffplay.Text;
                restrimer.Properties.Settings.Default.Save();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Fills the form from Settings. For each relay slot it kills the process left by the
        /// previous run under the saved PID, restores path, name and checkboxes, and starts the
        /// slot when autostart was saved as "True". Window_Loaded calls it after the control lists
        /// and the language dictionary exist, since it uses both.
        /// </summary>
        private void getSettings()
        {
            flow_type.SelectedIndex = Convert.ToInt32(restrimer.Properties.Settings.Default.flow_type);
            stream_name.Text = restrimer.Properties.Settings.Default.stream_name;
            // A saved key that is empty or equals the hint shows the grey hint, otherwise the key
            // in dark text.
            if (restrimer.Properties.Settings.Default.key[0] == FindResource("t_k").ToString() || restrimer.Properties.Settings.Default.key[0] == "")
            {
                key_tb1.Text = FindResource("t_k").ToString();
                key_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            else
            {
                key_tb1.Text = restrimer.Properties.Settings.Default.key[0];
                key_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            }
            if (restrimer.Properties.Settings.Default.key[1] == FindResource("t_k").ToString() || restrimer.Properties.Settings.Default.key[1] == "")
            {
                key_tb2.Text = FindResource("t_k").ToString();
                key_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            else
            {
                key_tb2.Text = restrimer.Properties.Settings.Default.key[1];
                key_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            }
            // Empty saved links show the "t_il" hint, which the colour block below turns grey.
            if (restrimer.Properties.Settings.Default.link[0] == FindResource("t_il").ToString() || restrimer.Properties.Settings.Default.link[0] == "") link_tb1.Text = FindResource("t_il").ToString();
            else link_tb1.Text = restrimer.Properties.Settings.Default.link[0];
            if (restrimer.Properties.Settings.Default.link[1] == FindResource("t_il").ToString() || restrimer.Properties.Settings.Default.link[1] == "") link_tb2.Text = FindResource("t_il").ToString();
            else link_tb2.Text = restrimer.Properties.Settings.Default.link[1];
            if (restrimer.Properties.Settings.Default.link[2] == FindResource("t_il").ToString() || restrimer.Properties.Settings.Default.link[2] == "") link_tb3.Text = FindResource("t_il").ToString();
            else link_tb3.Text = restrimer.Properties.Settings.Default.link[2];
            if (restrimer.Properties.Settings.Default.link[3] == FindResource("t_il").ToString() || restrimer.Properties.Settings.Default.link[3] == "") link_tb4.Text = FindResource("t_il").ToString();
            else link_tb4.Text = restrimer.Properties.Settings.Default.link[3];
            if (restrimer.Properties.Settings.Default.link[4] == FindResource("t_il").ToString() || restrimer.Properties.Settings.Default.link[4] == "") link_tb6.Text = FindResource("t_il").ToString();
            else link_tb6.Text = restrimer.Properties.Settings.Default.link[4];
            if (restrimer.Properties.Settings.Default.link[9] == FindResource("t_il").ToString() || restrimer.Properties.Settings.Default.link[9] == "") link_tb7.Text = FindResource("t_il").ToString();
            else link_tb7.Text = restrimer.Properties.Settings.Default.link[9];
            if (restrimer.Properties.Settings.Default.link[10] == FindResource("t_il").ToString() || restrimer.Properties.Settings.Default.link[10] == "") link_tb8.Text = FindResource("t_il").ToString();
            else link_tb8.Text = restrimer.Properties.Settings.Default.link[10];

            if (link_tb1.Text == FindResource("t_il").ToString()) link_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            else link_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));

            if (link_tb2.Text == FindResource("t_il").ToString()) link_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            else link_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));

            if (link_tb3.Text == FindResource("t_il").ToString()) link_tb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            else link_tb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));

            if (link_tb4.Text == FindResource("t_il").ToString()) link_tb4.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            else link_tb4.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));

            if (link_tb6.Text == FindResource("t_il").ToString()) link_tb6.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            else link_tb6.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));

            if (link_tb7.Text == FindResource("t_il").ToString()) link_tb7.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            else link_tb7.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));

            if (link_tb8.Text == FindResource("t_il").ToString()) link_tb8.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            else link_tb8.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));

            // Addresses and ports follow the same rule: empty or equal to the hint shows the grey
            // hint.
            ip_tb1.Text = restrimer.Properties.Settings.Default.ip[0];
            ip_tb2.Text = restrimer.Properties.Settings.Default.ip[1];
            if (ip_tb1.Text == FindResource("t_ipa").ToString() || ip_tb1.Text == "")
            {
                ip_tb1.Text = FindResource("t_ipa").ToString();
                ip_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            else ip_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (ip_tb2.Text == FindResource("t_ipa").ToString() || ip_tb2.Text == "")
            {
                ip_tb2.Text = FindResource("t_ipa").ToString();
                ip_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            else ip_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            srt_tb1.Text = restrimer.Properties.Settings.Default.port_srt[0];
            srt_tb2.Text = restrimer.Properties.Settings.Default.port_srt[1];
            if (srt_tb1.Text == FindResource("t_en").ToString() || srt_tb1.Text == "")
            {
                srt_tb1.Text = FindResource("t_en").ToString();
                srt_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            else srt_tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (srt_tb2.Text == FindResource("t_en").ToString() || srt_tb2.Text == "")
            {
                srt_tb2.Text = FindResource("t_en").ToString();
                srt_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            else srt_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            // Latency, bandwidth, stream ids and modes are restored exactly as saved, with no hint
            // handling.
            latency_tb1.Text = restrimer.Properties.Settings.Default.latency[0];
            latency_tb2.Text = restrimer.Properties.Settings.Default.latency[1];
            bw_tb1.Text = restrimer.Properties.Settings.Default.bw[0];
            bw_tb2.Text = restrimer.Properties.Settings.Default.bw[1];
            streamid_1.Text = restrimer.Properties.Settings.Default.streamid[0];
            streamid_2.Text = restrimer.Properties.Settings.Default.streamid[1];
            // Convert.ToInt32 throws on an empty saved mode, which would end getSettings here.
            mode_1.SelectedIndex = Convert.ToInt32(restrimer.Properties.Settings.Default.mode[0]);
            mode_2.SelectedIndex = Convert.ToInt32(restrimer.Properties.Settings.Default.mode[1]);
            exe_ffplay.Text = restrimer.Properties.Settings.Default.player_exe;

            for (int i = 0; i < 11; i++)
            {
                if (i <= 6 || i >= 9)
                {
                    try
                    {
                        string exe = restrimer.Properties.Settings.Default.exe[i];
                        string name = restrimer.Properties.Settings.Default.name[i];
                        int proc = Convert.ToInt32(restrimer.Properties.Settings.Default.proc_id[i]);

                        try
                        {
                            // A saved PID list shorter than 11 is grown one "0" at a time.
                            // Otherwise a non-zero saved PID is killed with its children and
                            // cleared.
                            if(restrimer.Properties.Settings.Default.proc_id.Count < 11)
                            {
                                restrimer.Properties.Settings.Default.proc_id.Insert(i, "0");
                            }
                            else if (proc != 0)
                            {
                                // Throws when that PID is no longer running, and the catch then
                                // clears the saved entry.
                                Process.GetProcessById(proc);
                                KillProcessAndChildrens(proc);
                                restrimer.Properties.Settings.Default.proc_id[i] = "0";
                            }
                        }
                        catch (Exception)
                        {
                            restrimer.Properties.Settings.Default.proc_id[i] = "0";
                        }
                       
                        if (exe != "")
                        {
                            exe_tb[i].Text = exe;
                            // Puts the caret at the end of the restored path.
                            exe_tb[i].SelectionStart = exe_tb[i].Text.Length;
                        }
                        if (name != FindResource("sn_l").ToString() && name != "")
                        {
                            name_tb[i].Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
                            name_tb[i].SelectionStart = name_tb[i].Text.Length;
                            name_tb[i].Text = name;
                        }
                        string restart = restrimer.Properties.Settings.Default.restart[i];
                        string autostart = restrimer.Properties.Settings.Default.autostart[i];

                        if (restart == "True") restart_cb[i].IsChecked = true;
                        else restart_cb[i].IsChecked = false;
                        // An autostart slot is cleared and started here, during window load. Its
                        // ffmpeg launches 1 s later.
                        if (autostart == "True")
                        {
                            autostart_cb[i].IsChecked = true;
                            KillProcess(i);
                            changeStatusLabel(i, 0);
                            StartProcess(i);
                        }
                        else autostart_cb[i].IsChecked = false;
                    }
                    catch (Exception) { }
                    // Saved once per slot, so the cleared PIDs persist even if a later slot fails.
                    restrimer.Properties.Settings.Default.Save();
                }
            }
        }
        #endregion
        #region errors
        /// <summary>
        /// Runs only for a slot with a PID that is enabled. Each line counts under one kind, the
        /// first that matches in this order: the five error strings, then an empty line (kind 2),
        /// then a line unchanged since the last tick (kind 3). Any other line resets only kind 3. A
        /// kind reaching error_limit is zeroed and the slot restarted.
        /// </summary>
        private void checkErrors(int index, string new_line, string old_line)
        {
            try
            {
                if (proc_id[index] != 0 && enable[index])
                {
                    string[] words = new_line.Split(' ');
                    string frame = "";
                    for (int i = 0; i < words.Length; i++)
                    {
                        if (words[i] == "frame=")
                        {
                            if (frame == words[i + 2]) // check frame
                            {
                                frame_counter++;
                                if (frame_counter == error_limit)
                                {
                                    frame_counter = 0;
                                    RestartProcess(index);
                                }
                            }
                            frame = words[i + 2];
                            break;
                        }
                    }
                    // error_str[2] and later map to kinds 4–6, because kinds 2 and 3 are the empty
                    // and unchanged checks below.
                    if (new_line.IndexOf(error_str[0]) != -1) error_array[index, 0]++;
                    else if (new_line.IndexOf(error_str[1]) != -1) error_array[index, 1]++;
                    else if (new_line.IndexOf(error_str[2]) != -1) error_array[index, 4]++;
                    else if (new_line.IndexOf(error_str[3]) != -1) error_array[index, 5]++;
                    else if (new_line.IndexOf(error_str[4]) != -1) error_array[index, 6]++;
                    else if (new_line == "") error_array[index, 2]++;
                    else if (new_line == old_line) error_array[index, 3]++;
                    else error_array[index, 3] = 0;
                    // All kinds are checked, so several reaching the limit in one call give
                    // several RestartProcess calls.
                    for (int i = 0; i < 7; i++)
                    {
                        if (error_array[index, i] >= error_limit)
                        {
                            error_array[index, i] = 0;
                            RestartProcess(index);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each click opens a new About window.
        /// </summary>
        private void M_about_Click(object sender, RoutedEventArgs e)
        {
            about = new About();
            about.Show();
        }

        /// <summary>
        /// Each click opens a new Feedback window.
        /// </summary>
        private void M_feedback_Click(object sender, RoutedEventArgs e)
        {
            feedback = new Feedback();
            feedback.Show();
        }

        /// <summary>
        /// Same guard and launch for slot 5.
        /// </summary>
        private void Start_6_Click(object sender, RoutedEventArgs e)
        {
            if (proc_id[5] == 0 && !active[5])
            {
                KillProcess(5);
                changeStatusLabel(5, 0);
                StartProcess(5);
            }
        }

        /// <summary>
        /// Link box of slot 5, a full target URL.
        /// </summary>
        private void Link_tb6_GotFocus(object sender, RoutedEventArgs e)
        {
            link_tb6.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (link_tb6.Text == FindResource("t_il").ToString()) link_tb6.Text = "";
        }

        /// <summary>
        /// Same three cases as link_tb4. link_animation[4] belongs to this box.
        /// </summary>
        private void Link_tb6_LostFocus(object sender, RoutedEventArgs e)
        {
            if (link_tb6.Text == "")
            {
                link_tb6.Text = FindResource("t_il").ToString();
                link_tb6.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            else if (link_tb6.Text != FindResource("t_il").ToString())
            {
                link_animation[4].Pause(link_tb6);
                link_tb6.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
            else link_tb6.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            link_tb6.Text = link_tb6.Text.Trim();
        }

        /// <summary>
        /// Clears slot 5's path box on focus only while it holds the default path.
        /// </summary>
        private void Exe_tb6_GotFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb6.Text == "C:\\ffmpeg\\ffmpeg.exe") exe_tb6.Text = "";
        }

        /// <summary>
        /// Restores the default path when slot 5's box is left empty.
        /// </summary>
        private void Exe_tb6_LostFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb6.Text == "") exe_tb6.Text = "C:\\ffmpeg\\ffmpeg.exe";
            exe_tb6.Text = exe_tb6.Text.Trim();
        }

        /// <summary>
        /// Picks slot 5's ffmpeg path and stops its flash.
        /// </summary>
        private void Open_exe6_Click(object sender, RoutedEventArgs e)
        {
            GetPath(exe_tb6, "exe");
            exe_animation[5].Pause(exe_tb[5]);
            exe_tb[5].Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        }

        /// <summary>
        /// Same guard and launch for slot 6.
        /// </summary>
        private void Start_7_Click(object sender, RoutedEventArgs e)
        {
            if (proc_id[6] == 0 && !active[6])
            {
                KillProcess(6);
                changeStatusLabel(6, 0);
                StartProcess(6);
            }
        }

        /// <summary>
        /// Panel for slot 6, the second SRT target. It shares main_border7 and main_block7 with
        /// Open4_Click.
        /// </summary>
        private void Open7_Click(object sender, RoutedEventArgs e)
        {
            panel_v[6] = !panel_v[6];
            if (panel_v[6])
            {
                main_border7.Height += 135;
                main_block7.Height += 135;
                additional7.Visibility = Visibility.Visible;
                name_tb7.IsEnabled = true;
                if (exe_tb[6].Text == "C:\\ffmpeg\\ffmpeg.exe") exe_animation[6].Resume(exe_tb[6]);
            }
            else
            {
                main_border7.Height -= 135;
                main_block7.Height -= 135;
                additional7.Visibility = Visibility.Hidden;
                name_tb7.IsEnabled = false;
                exe_animation[6].Pause(exe_tb[6]);
            }
        }

        /// <summary>
        /// Same placeholder handling for slot 6's name box.
        /// </summary>
        private void Name_tb7_GotFocus(object sender, RoutedEventArgs e)
        {
            name_tb7.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (name_tb7.Text == FindResource("sn_l").ToString()) name_tb7.Text = "";
        }

        /// <summary>
        /// Restores the "sn_l" hint when empty, then trims.
        /// </summary>
        private void Name_tb7_LostFocus(object sender, RoutedEventArgs e)
        {
            if (name_tb7.Text == "")
            {
                name_tb7.Text = FindResource("sn_l").ToString();
                name_tb7.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            name_tb7.Text = name_tb7.Text.Trim();
        }

        /// <summary>
        /// SRT address of slot 6, with the "t_ipa" hint.
        /// </summary>
        private void Ip_tb2_GotFocus(object sender, RoutedEventArgs e)
        {
            ip_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (ip_tb2.Text == FindResource("t_ipa").ToString()) ip_tb2.Text = "";
        }

        /// <summary>
        /// Restores the "t_ipa" hint when empty, then trims.
        /// </summary>
        private void Ip_tb2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ip_tb2.Text == "")
            {
                ip_tb2.Text = FindResource("t_ipa").ToString();
                ip_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            ip_tb2.Text = ip_tb2.Text.Trim();
        }

        /// <summary>
        /// SRT port of slot 6, with the "t_en" hint.
        /// </summary>
        private void Srt_tb2_GotFocus(object sender, RoutedEventArgs e)
        {
            srt_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (srt_tb2.Text == FindResource("t_en").ToString()) srt_tb2.Text = "";
        }

        /// <summary>
        /// Restores the "t_en" hint when empty, then trims.
        /// </summary>
        private void Srt_tb2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (srt_tb2.Text == "")
            {
                srt_tb2.Text = FindResource("t_en").ToString();
                srt_tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
            }
            srt_tb2.Text = srt_tb2.Text.Trim();
        }

        /// <summary>
        /// Restores "Enter value" without a colour change, unlike latency_tb1.
        /// </summary>
        private void Latency_tb2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (latency_tb2.Text == "") latency_tb2.Text = "Enter value";
            latency_tb2.Text = latency_tb2.Text.Trim();
        }

        /// <summary>
        /// Clears the latency hint on focus.
        /// </summary>
        private void Latency_tb2_GotFocus(object sender, RoutedEventArgs e)
        {
            if (latency_tb2.Text == "Enter value") latency_tb2.Text = "";
        }

        /// <summary>
        /// Clears the bandwidth hint on focus.
        /// </summary>
        private void Bw_tb2_GotFocus(object sender, RoutedEventArgs e)
        {
            if (bw_tb2.Text == "Enter value") bw_tb2.Text = "";
        }

        /// <summary>
        /// Restores "Enter value" when empty, then trims.
        /// </summary>
        private void Bw_tb2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (bw_tb2.Text == "") bw_tb2.Text = "Enter value";
            bw_tb2.Text = bw_tb2.Text.Trim();
        }

        /// <summary>
        /// Clears slot 6's path box on focus only while it holds the default path.
        /// </summary>
        private void Exe_tb7_GotFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb7.Text == "C:\\ffmpeg\\ffmpeg.exe") exe_tb7.Text = "";
        }

        /// <summary>
        /// Restores the default path when slot 6's box is left empty.
        /// </summary>
        private void Exe_tb7_LostFocus(object sender, RoutedEventArgs e)
        {
            if (exe_tb7.Text == "") exe_tb7.Text = "C:\\ffmpeg\\ffmpeg.exe";
            exe_tb7.Text = exe_tb7.Text.Trim();
        }

        /// <summary>
        /// Picks slot 6's ffmpeg path and stops its flash.
        /// </summary>
        private void Open_exe7_Click(object sender, RoutedEventArgs e)
        {
            GetPath(exe_tb7, "exe");
            exe_animation[6].Pause(exe_tb[6]);
            exe_tb[6].Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        }

        /// <summary>
        /// Each click opens a new Help window.
        /// </summary>
        private void M_help_Click(object sender, RoutedEventArgs e)
        {
            help = new Help();
            help.Show();
        }


        /// <summary>
        /// Runs every 3 s. It checks each enabled relay's latest line against the previous tick's,
        /// then saves it as the previous one. It then relaunches nginx if it was started and its
        /// PID is gone, and reopens the preview if either player process is gone.
        /// </summary>
        private void Check_error_timer_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i < 11; i++)
            {
                if (i <= 6 || i >= 9)
                {
                    if (enable[i])
                    {
                        checkErrors(i, new_str[i], old_str[i]);
                        old_str[i] = new_str[i];
                    }
                }
            }
            // Slot 8 is passed on every tick, but checkErrors acts only when slot 8 has a PID and
            // is enabled.
            checkErrors(8, new_str[8], old_str[8]);
            if (enable_nginx)
            {
                try
                {
                    // Throws when nginx has exited. The status goes red, and StartNginx turns it
                    // green again.
                    Process.GetProcessById(nginx_id);
                }
                catch (Exception)
                {
                    changeStatusLabel(7, 0);
                    StartNginx();
                }
            }
            // check player
            if (playerEnable)
            {
                try
                {
                    Process.GetProcessById(ffplay.Id);
                    Process.GetProcessById(ffplay_volume_ind.Id);
                }
                catch (Exception)
                {
                    // stopFfplay clears playerEnable, and openFfplay sets it again when the new
                    // player starts.
                    stopFfplay();
                    string args = "-noborder -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
                    if (!volume)
                    {
                        args = "-noborder -an -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
                    }
                    openFfplay(args);
                  
                }
            }


        }
        #endregion
        #region links
        /// <summary>
        /// Only absolute http and https links are handed to the shell. Any other scheme is ignored,
        /// and the event is marked handled either way.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            if (e.Uri != null && e.Uri.IsAbsoluteUri && (e.Uri.Scheme == Uri.UriSchemeHttp || e.Uri.Scheme == Uri.UriSchemeHttps))
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        #endregion

        # region nginx
        private void Stop_nginx_Click(object sender, RoutedEventArgs e)
        {
            StopNginx();
        }

        private void Start_nginx_Click(object sender, RoutedEventArgs e)
        {
            StartNginx();
        }
        #endregion

        #region window_load
        /// <summary>
        /// Copies a folder tree, creating the target and overwriting files of the same name.
        /// </summary>
        public static void Copy(string sourceDirectory, string targetDirectory)
        {
            var source = new DirectoryInfo(sourceDirectory);
            var target = new DirectoryInfo(targetDirectory);

            CopyAll(source, target);
        }

        /// <summary>
        /// Copies the files at this level, then recurses into each subfolder.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            Directory.CreateDirectory(target.FullName);

            // Копируем все файлы.
            foreach (FileInfo fi in source.GetFiles())
            {
                Console.WriteLine(@"Copying {0}\{1}", target.FullName, fi.Name);
                fi.CopyTo(System.IO.Path.Combine(target.FullName, fi.Name), true);
            }

            // Копируем все подкаталоги. Через рекурсию.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }
        /// <summary>
        /// Exits at once if another instance is running, then hooks the window procedure and
        /// creates the timers. The control lists are filled in slot order before
        /// SetLanguageDictionary and getSettings, which index them and look up hint texts. The
        /// flash animations come after getSettings, so the default-path test sees restored paths.
        /// Last, nginx and the preview start.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (checkApp())
            {
                System.Windows.MessageBox.Show(FindResource("m_ra").ToString(), "Message", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.OK);
                Environment.Exit(0);
            }
            base.OnSourceInitialized(e);
            hwndSource = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            // Without this hook, WM_QUERYENDSESSION never reaches WndProc, and closing at session
            // end would show the prompt.
            hwndSource.AddHook(WndProc);

            ticker_timer = new DispatcherTimer();
            ticker_timer.Tick += new EventHandler(LinkTimer_Tick);
            ticker_timer.IsEnabled = false;

            config_timer = new DispatcherTimer();
            config_timer.Tick += new EventHandler(Config_update_timer_Tick);
            // The first config fetch comes 10 s after load.
            config_timer.Interval = new TimeSpan(0, 0, 10);
            config_timer.IsEnabled = true;

            check_error_timer = new DispatcherTimer();
            check_error_timer.Tick += new EventHandler(Check_error_timer_Tick);
            check_error_timer.Interval = new TimeSpan(0, 0, 3);
            check_error_timer.IsEnabled = true;

            banner_timer = new DispatcherTimer();
            banner_timer.Tick += new EventHandler(BannerTimer_Tick);
            banner_timer.IsEnabled = false;

            // The order of these Add calls fixes the slot indexes: 0–6 panels, 7 nginx, 8 player,
            // 9 and 10 extra targets.
            status.Add(statusL1); status.Add(statusL2); status.Add(statusL3); status.Add(statusL4); status.Add(statusL5); status.Add(statusL6); status.Add(statusL7);
            status.Add(nginx_status1); status.Add(player_status1);status.Add(statusL8); status.Add(statusL9);
            sBorder.Add(statusB1); sBorder.Add(statusB2); sBorder.Add(statusB3); sBorder.Add(statusB4); sBorder.Add(statusB5); sBorder.Add(statusB6); sBorder.Add(statusB7);
            sBorder.Add(bnginx_status1); sBorder.Add(bplayer_status); sBorder.Add(statusB8); sBorder.Add(statusB9);
            exe_tb.Add(exe_tb1); exe_tb.Add(exe_tb2); exe_tb.Add(exe_tb3); exe_tb.Add(exe_tb4); exe_tb.Add(exe_tb5); exe_tb.Add(exe_tb6); exe_tb.Add(exe_tb7); exe_tb.Add(exe_ffplay); exe_tb.Add(new TextBox()); exe_tb.Add(new TextBox()); exe_tb.Add(new TextBox());
            restart_cb.Add(restart_1); restart_cb.Add(restart_2); restart_cb.Add(restart_3); restart_cb.Add(restart_4); restart_cb.Add(restart_5); restart_cb.Add(restart_6); restart_cb.Add(restart_7); restart_cb.Add(new CheckBox()); restart_cb.Add(new CheckBox()); restart_cb.Add(restart_8); restart_cb.Add(restart_9);
            autostart_cb.Add(autostart_1); autostart_cb.Add(autostart_2); autostart_cb.Add(autostart_3); autostart_cb.Add(autostart_4); autostart_cb.Add(autostart_5); autostart_cb.Add(autostart_6); autostart_cb.Add(autostart_7); autostart_cb.Add(new CheckBox()); autostart_cb.Add(new CheckBox()); autostart_cb.Add(autostart_8); autostart_cb.Add(autostart_9);
            // Only nine entries, 0–8, so indexes 9 and 10 do not exist here.
            name_tb.Add(name_tb1); name_tb.Add(name_tb2); name_tb.Add(name_tb3); name_tb.Add(name_tb4); name_tb.Add(name_tb5); name_tb.Add(name_tb6); name_tb.Add(name_tb7);name_tb.Add(new TextBox()); name_tb.Add(new TextBox());
            fps_lb.Add(fps1); fps_lb.Add(fps2); fps_lb.Add(fps3); fps_lb.Add(fps4); fps_lb.Add(fps5); fps_lb.Add(fps6); fps_lb.Add(fps7); fps_lb.Add(new Label()); fps_lb.Add(new Label()); fps_lb.Add(fps8); fps_lb.Add(fps9);
            bitrate_lb.Add(bitrate1); bitrate_lb.Add(bitrate2); bitrate_lb.Add(bitrate3); bitrate_lb.Add(bitrate4); bitrate_lb.Add(bitrate5); bitrate_lb.Add(bitrate6); bitrate_lb.Add(bitrate7); bitrate_lb.Add(new Label()); bitrate_lb.Add(new Label()); bitrate_lb.Add(bitrate8); bitrate_lb.Add(bitrate9);

            // set language
            SetLanguageDictionary();
            // get datas
            getSettings();

            // Each storyboard starts controllable on its own box and is paused at once, so Pause
            // and Resume can later act on that box. The flash is a 0.5 s red pulse, reversed and
            // repeated forever.
            for (int i = 0; i < 8; i++)
            {
                ColorAnimation myColorAnimation = new ColorAnimation();
                myColorAnimation.To = Colors.Red;
                myColorAnimation.Duration = TimeSpan.FromSeconds(0.5);
                myColorAnimation.AutoReverse = true;
                myColorAnimation.AccelerationRatio = 0.5;
                Storyboard.SetTargetProperty(myColorAnimation, new PropertyPath("(TextBox.Foreground).Color"));
                Storyboard myStoryboard = new Storyboard();
                myStoryboard.Children.Add(myColorAnimation);
                myStoryboard.RepeatBehavior = RepeatBehavior.Forever;
                myStoryboard.Begin(exe_tb[i], true);
                myStoryboard.Pause(exe_tb[i]);
                exe_animation.Add(myStoryboard);
            }
            // Only the player path box starts flashing at load. The other path boxes resume when
            // their panel opens.
            if (exe_tb[7].Text == "C:\\ffmpeg\\ffplay.exe") exe_animation[7].Resume(exe_tb[7]);

            List<TextBox> link_tb = new List<TextBox>();
            link_tb.Add(link_tb1); link_tb.Add(link_tb2); link_tb.Add(link_tb3); link_tb.Add(link_tb4); link_tb.Add(link_tb6); link_tb.Add(link_tb7); link_tb.Add(link_tb8);
            // Link flashes cycle the text colour from grey to light grey until a real link is
            // entered.
            for (int i = 0; i < 7; i++)
            {
                ColorAnimation myColorAnimation = new ColorAnimation();
                myColorAnimation.From = Color.FromArgb(255, 120, 120, 120);
                myColorAnimation.To = Color.FromArgb(255, 230, 230, 230);
                myColorAnimation.Duration = TimeSpan.FromSeconds(.5);
                Storyboard.SetTargetProperty(myColorAnimation, new PropertyPath("(TextBox.Foreground).Color"));
                Storyboard myStoryboard = new Storyboard();
                myStoryboard.Children.Add(myColorAnimation);
                myStoryboard.RepeatBehavior = RepeatBehavior.Forever;
                myStoryboard.Begin(link_tb[i], true);
                myStoryboard.Pause(link_tb[i]);
                link_animation.Add(myStoryboard);
            }


            // Первый запуск
            if (!Settings.Default.first_start)
            {
                // Runs while the first_start setting is false. Bundled nginx and ffmpeg folders
                // are copied from the working directory to C:\ when their executables are missing,
                // then nginx, the muted preview and the intro page start.
                System.Windows.MessageBox.Show("Now the FFmpeg package will be installed from the site gyan.dev");
                // копирование NginX
                if (!File.Exists("C:\\nginx\\nginx.exe"))
                {
                    Copy(Environment.CurrentDirectory + "\\nginx", "C:\\nginx");
                }
                // The ffmpeg folder is copied only when neither ffmpeg.exe nor ffplay.exe exists
                // there.
                if (!File.Exists("C:\\ffmpeg\\ffmpeg.exe") && !File.Exists("C:\\ffmpeg\\ffplay.exe"))
                {
                    Copy(Environment.CurrentDirectory + "\\ffmpeg", "C:\\ffmpeg");
                }
                StartNginx();
                // старт плеера
                openFfplay("-noborder -an -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"");
                // вывод страницы спешла
                indexPage = new index();
                indexPage.Show();
                // The flag is set in memory and written by the next Save, for example in
                // SaveSettings on closing.
                restrimer.Properties.Settings.Default.first_start = true;
                
            }
            else
            {
                // On later runs, nginx and the preview start without the copy step. The preview
                // starts muted.
                StartNginx();
                // старт плеера
                openFfplay("-noborder -an -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"");
            }
        }
        #endregion

        #region demo
        /// <summary>
        /// Creates a disabled timer whose tick would stop the slot after 25 minutes. It replaces
        /// the slot's earlier timer object on each start.
        /// </summary>
        private void createStopTimer(int index)
        {
            stopTimer[index] = new DispatcherTimer();
            stopTimer[index].Tick += (s, ee) =>
            {
                KillProcess(index);
            };
            stopTimer[index].Interval = new TimeSpan(0, 25, 0);
            stopTimer[index].IsEnabled = false;
        }

        /// <summary>
        /// Starts the 5 s lockout after a Stop. A new timer is made on every Stop, and its tick
        /// clears active[index] and stops itself.
        /// </summary>
        private void createDemoTimer(int index)
        {
            demoTimer[index] = new DispatcherTimer();
            demoTimer[index].Tick += (s, ee) =>
            {
                active[index] = false;
                demoTimer[index].Stop();
                demoTimer[index].IsEnabled = false;
            };
            demoTimer[index].Interval = new TimeSpan(0, 0, 5);
            demoTimer[index].IsEnabled = true;
        }
        #endregion
        #region player_part
        /// <summary>
        /// Opens the preview only when it is off, with or without sound according to volume.
        /// </summary>
        private void Start_player_Click(object sender, RoutedEventArgs e)
        {
            if (!playerEnable)
            {
                string args = "-noborder -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
                if (!volume)
                {
                    args = "-noborder -an -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
                }
                openFfplay(args);
            }
        }

        /// <summary>
        /// Kills the meter pipeline and the preview with their children, and stops the attach
        /// timers. The status goes red only if the player was on.
        /// </summary>
        private void stopFfplay()
        {
            try
            {
                KillProcessAndChildrens(ffplay_volume_ind.Id);
                KillProcessAndChildrens(ffplay.Id);
                ffplay_timer.Stop();
                ffplay_timer1.Stop();
            }
            catch (Exception) { }

            if (playerEnable)
            {
                playerEnable = false;
                changeStatusLabel(8, 0);
            }
        }

        /// <summary>
        /// Stops the preview from the button.
        /// </summary>
        private void Stop_player_Click(object sender, RoutedEventArgs e)
        {
            stopFfplay();
        }

        /// <summary>
        /// Toggles preview sound by killing both player processes and reopening them with or
        /// without "-an". It does nothing while the player is off. The button icon then shows the
        /// new state.
        /// </summary>
        private void Sound_button_Click(object sender, RoutedEventArgs e)
        {
            if (!playerEnable) return; // if not enable
            try
            {
                ffplay_timer.Stop();
                ffplay_timer1.Stop();
                KillProcessAndChildrens(ffplay_volume_ind.Id);
                KillProcessAndChildrens(ffplay.Id);
            }
            catch (Exception) { }

            volume = !volume;
            string args = "-noborder -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
            if (!volume)
            {
                args = "-noborder -an -x 320 -y 180 -window_title test_app \"rtmp://127.0.0.1/live/" + stream_name.Text + "\"";
            }
            openFfplay(args);

            // change background
            if (volume) sound_button.Background = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/Resources/speaker.png")));
            else sound_button.Background = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/Resources/red_speaker.png")));
        }


        /// <summary>
        /// Keeps the embedded windows at the same offsets used when attaching them, 327 and 507
        /// minus the scroll offset, so they scroll with the content. Errors, such as a player that
        /// has not started, are ignored.
        /// </summary>
        private void Main_scroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                MoveWindow(ffplay.MainWindowHandle, 60, 327 - Convert.ToInt32(main_scroll.VerticalOffset), 320, 180, true);
                MoveWindow(ffplay_volume_ind.MainWindowHandle, 60, 507 - Convert.ToInt32(main_scroll.VerticalOffset), 320, 22, true);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Stop, not Pause, ends the player path flash and removes its animated colour.
        /// </summary>
        private void Open_fexe_Click(object sender, RoutedEventArgs e)
        {
            GetPath(exe_ffplay, "exe");
            exe_animation[7].Stop(exe_tb[7]);
            exe_ffplay.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        }

        /// <summary>
        /// The player box's default path is the ffplay next to the default ffmpeg path.
        /// </summary>
        private void Exe_ffplay_GotFocus(object sender, RoutedEventArgs e)
        {
            if (exe_ffplay.Text == "C:\\ffmpeg\\ffplay.exe") exe_ffplay.Text = "";
        }

        /// <summary>
        /// Restores the default player path when the box is left empty.
        /// </summary>
        private void Exe_ffplay_LostFocus(object sender, RoutedEventArgs e)
        {
            if (exe_ffplay.Text == "") exe_ffplay.Text = "C:\\ffmpeg\\ffplay.exe";
            exe_ffplay.Text = exe_ffplay.Text.Trim();
        }
        #endregion

        /// <summary>
        /// The Stop button for slot 9 (index 9, not 8).
        /// </summary>
        private void Stop_8_Click(object sender, RoutedEventArgs e)
        {
            createDemoTimer(9);
            active[9] = true;
            KillProcess(9);
        }

        /// <summary>
        /// The Start button for slot 9, with the same guard as the others.
        /// </summary>
        private void Start_8_Click(object sender, RoutedEventArgs e)
        {
            if (proc_id[9] == 0 && !active[9])
            {
                KillProcess(9);
                changeStatusLabel(9, 0);
                StartProcess(9);
            }
        }

        /// <summary>
        /// The Start button for slot 10.
        /// </summary>
        private void Start_9_Click(object sender, RoutedEventArgs e)
        {
            if (proc_id[10] == 0 && !active[10])
            {
                KillProcess(10);
                changeStatusLabel(10, 0);
                StartProcess(10);
            }
        }

        /// <summary>
        /// The Stop button for slot 10, with the 5 s lockout.
        /// </summary>
        private void Stop_9_Click(object sender, RoutedEventArgs e)
        {
            createDemoTimer(10);
            active[10] = true;
            KillProcess(10);
        }
 
        /// <summary>
        /// Stores the choice only. SetLanguageDictionary applies it on the next start.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            restrimer.Properties.Settings.Default.lang = "RUS";
            restrimer.Properties.Settings.Default.Save();
            System.Windows.MessageBox.Show("Для применения нового языка перезапустите программу!");
        }

        /// <summary>
        /// Stores the Ukrainian choice only; it applies after a restart.
        /// </summary>
        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            restrimer.Properties.Settings.Default.lang = "UKR";
            restrimer.Properties.Settings.Default.Save();
            System.Windows.MessageBox.Show("Для застосування нової мови перезапустіть програму!");
        }

        /// <summary>
        /// Stores the English choice only; it applies after a restart.
        /// </summary>
        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            restrimer.Properties.Settings.Default.lang = "ENG";
            restrimer.Properties.Settings.Default.Save();
            System.Windows.MessageBox.Show("To use the new language, restart the program!");
        }


        /// <summary>
        /// Merges the saved language's dictionary into the window resources, where every
        /// FindResource hint and label text is looked up. Any value other than "UKR" or "ENG" falls
        /// back to RUS.
        /// </summary>
        private void SetLanguageDictionary()
        {
            ResourceDictionary dict = new ResourceDictionary();
            switch (Settings.Default.lang)
            {
                case "UKR":
                    dict.Source = new Uri("..\\Resources\\UKR.xaml", UriKind.Relative);
                    break;
                case "ENG":
                    dict.Source = new Uri("..\\Resources\\ENG.xaml", UriKind.Relative);
                    break;
                default:
                    dict.Source = new Uri("..\\Resources\\RUS.xaml", UriKind.Relative);
                    break;
            }
            this.Resources.MergedDictionaries.Add(dict);
        }

        /// <summary>
        /// Key box of slot 10, appended to link_tb8 with no slash.
        /// </summary>
        private void key_tb3_GotFocus(object sender, RoutedEventArgs e)
        {
            key_tb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (key_tb3.Text == FindResource("t_k").ToString()) key_tb3.Text = "";
        }

        /// <summary>
        /// Unlike the other key boxes, leaving it clears the hint instead of restoring it.
        /// </summary>
        private void key_tb3_LostFocus(object sender, RoutedEventArgs e)
        {
            key_tb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            if (key_tb3.Text == FindResource("t_k").ToString()) key_tb3.Text = "";
            key_tb3.Text = key_tb3.Text.Trim();
        }

        /// <summary>
        /// Opens the href of the banner on screen, at banner_id − 1 since banner_id already points
        /// past it. Only absolute http or https links open. An empty config or banner list, or a
        /// bad entry, does nothing.
        /// </summary>
        private void banner_block_Click(object sender, EventArgs e)
        {
            // click event
            try
            {
                string url = "";
                if (program_config.Count > 0 && banner_count > 0)
                {
                    url = ((JValue)program_config["banners"][banner_id - 1]["href"]).ToString();
                }
                else url = "/";
                Uri link;
                if (url != "/" && Uri.TryCreate(url, UriKind.Absolute, out link) && (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps)) Process.Start(url);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Wraps banner_id, shows that banner's image, and sets the next interval from its "timer".
        /// A failure still advances banner_id, so a broken entry is skipped instead of retried.
        /// </summary>
        private void BannerTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (banner_id >= banner_count)
                {
                    banner_id = 0;
                }
                var timer = (int)program_config["banners"][banner_id]["timer"];
                // image show
                var url = ((JValue)program_config["banners"][banner_id]["url"]).ToString();
                using (MemoryStream ms = new MemoryStream())
                {
                    // Same BMP and OnLoad copy as in GetConfigAsync, so the stream can be disposed
                    // at once.
                    banner_images[banner_id].Save(ms, ImageFormat.Bmp);
                    ms.Seek(0, SeekOrigin.Begin);
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = ms;
                    image.EndInit();
                    banner_block.ImageSource = image;
                }
                banner_timer.Interval = new TimeSpan(0, 0, 0, 0, timer);
                banner_id++;
            }
            catch (Exception) { banner_id++; }
        }

        # region ngnix
        /// <summary>
        /// Stops any nginx first, then starts nginx.exe from C:\nginx with that folder as working
        /// directory. enable_nginx and nginx_id are set only after a successful start, so the error
        /// tick watches only a started instance.
        /// </summary>
        private void StartNginx()
        {
            StopNginx();
            changeStatusLabel(7, 1);
            try
            {
                Process process = new Process();
                ProcessStartInfo processStartInfo = new ProcessStartInfo("C:\\nginx\\nginx.exe")
                {
                    Arguments = "",
                    WorkingDirectory = "C:\\nginx",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                };
                process.StartInfo = processStartInfo;
                process.Start();
                nginx_id = process.Id;
                enable_nginx = true;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs a second nginx.exe with "-s stop", then kills the recorded nginx PID tree.
        /// enable_nginx is cleared before the kill, so the error tick does not relaunch it.
        /// </summary>
        private void StopNginx()
        {
            changeStatusLabel(7, 0);
            try
            {
                Process process = new Process();
                ProcessStartInfo processStartInfo = new ProcessStartInfo("C:\\nginx\\nginx.exe")
                {
                    Arguments = " -s stop",
                    WorkingDirectory = "C:\\nginx",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                };
                process.StartInfo = processStartInfo;
                process.Start();
                enable_nginx = false;
                Process.GetProcessById(nginx_id);
                KillProcessAndChildrens(nginx_id);
            }
            catch (Exception) { }
        }
        #endregion
    }
}
