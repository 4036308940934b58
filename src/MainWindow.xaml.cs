/*
 * Scores a user's polygon result file against a milestone reference file and posts the score to a
 * remote results service. Choosing a file by browsing or dropping it rebuilds sl, the one-row
 * collection shown in list. analyze then runs DoAnalyze on a BackgroundWorker, which checks the
 * reference file's keyword order, parses both files with ConstructPolygon2 and counts matches.
 * Progress objects reach updateGUI, which fills the row's accuracy and purity and keeps
 * LastAnalysisReport. On completion, UploadReport sends that report with the roll number and the
 * college picked from the list loaded at window start.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace PolygonMatcher
{
    public enum Status { WAITING, PROGRESS, FULLMATCH, PARTIALMATCH, INVALIDFILE };

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 

    public partial class MainWindow : Window, INotifyPropertyChanged
    {

        /// <summary>
        /// Starts with an empty handler, so raising the event never finds it null even with no
        /// subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        OpenFileDialog ofd;
        /// <summary>
        /// Replaced by a fresh worker on every analyze click; its progress and completion events
        /// drive the UI updates.
        /// </summary>
        public BackgroundWorker bw;

        /// <summary>
        /// Rows bound to list; stays null until a source path that exists on disk is chosen, and
        /// then holds one row.
        /// </summary>
        ObservableCollection<ResultList> sl;

        /// <summary>
        /// Report from the most recent full match; it is kept across runs and is what UploadReport
        /// sends.
        /// </summary>
        private AnalysisReport LastAnalysisReport { get; set; }

        public MainWindow()
        {
            InitializeComponent();
            // Lets bindings inside the list resolve against this window.
            list.DataContext = this;
        }

        /// <summary>
        /// Shows the copy effect only for file drops; any other dragged data gets no drop effect.
        /// </summary>
        public void PathDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effects = DragDropEffects.Copy;
            else
                e.Effects = DragDropEffects.None;
        }

        public void PathDragOver(object sender, DragEventArgs e)
        {
            // Marks the event handled so the TextBox's built-in text drag handling does not take
            // over file drags.
            e.Handled = true;
        }

        public void PathDrop(object sender, DragEventArgs e)
        {
            DataObject dataObject = e.Data as DataObject;

            if (dataObject.ContainsFileDropList())
            {
                // Only the first path is used when several files are dropped.
                var dropList = dataObject.GetFileDropList();
                (sender as TextBox).Text = dropList[0];
            }
            // Only the source box rebuilds the result row; dropping on any other box just sets its
            // text.
            if ((sender as TextBox).Name == "source")
                selectSourceUpdateUI();
        }

        public void browseSource(object sender, RoutedEventArgs e)
        {
            ofd = new OpenFileDialog();
            // Name validation and the existence check are off, so any typed name is accepted. The
            // preset FileName only fills the name box as a prompt; accepting it unchanged gives a
            // path that selectSourceUpdateUI finds missing and ignores.
            ofd.ValidateNames = false;
            ofd.CheckFileExists = false;
            ofd.CheckPathExists = true;
            ofd.Filter = "txt files (*.txt)|*.txt";
            ofd.FileName = "Select a Result file";
            bool? Result = ofd.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit false (cancel) skips the
            // update.
            if (Result != false) { source.Text = ofd.FileName; selectSourceUpdateUI(); }
        }

        /// <summary>
        /// Replaces sl with a single new row for the chosen file, discarding any earlier row and
        /// its milestone choice; a path that does not exist leaves sl and the list unchanged.
        /// </summary>
        public void selectSourceUpdateUI()
        {
            if (File.Exists(source.Text))
            {
                sl = new ObservableCollection<ResultList>();
                var newRes = new ResultList();
                newRes.SourceFiles = source.Text;
                sl.Add(newRes);
                list.ItemsSource = sl;
                list.Items.Refresh();
            }
        }

        public void ResetResults()
        {
            // Clears every row's counts and returns it to WAITING before a new run; sl must
            // already be set, which DoAnalyze checks before calling.
            for (int i = 0; i < sl.Count; i++)
            {

                sl[i].accuracy = 0.0;
                sl[i].purity = 0.0;
                sl[i].polygonsMatched = 0;
                sl[i].Stats = Status.WAITING;
                sl[i].totalPolygons = 0;
                sl[i].destinationPolygons = 0;
            }
        }

        /// <summary>
        /// States of the keyword parser, each naming the keyword expected next: boundary, then
        /// layer, then xy, then endel.
        /// </summary>
        public enum ParsingMode
        {
            BOUNDARY, LAYER, XY, ENDEL
        }


        private string GetMilestoneResultFileName(int milestoneIndex)
        {
            // For example index 3 gives Milestone3.txt, which GetStream looks for on disk first
            // and then among embedded resources.
            return $"Milestone{milestoneIndex}.txt";
        }

        /// <summary>
        /// Runs on the worker thread. For each row with a nonzero milestone index it validates the
        /// reference file, parses result and reference polygons, and reports the counts; the
        /// percent argument is always 0 and all data travels in the AnalysisProgress state object.
        /// </summary>
        public void DoAnalyze(object obj, DoWorkEventArgs e)
        {

            // With no file chosen yet, the worker ends at once and only the completion handler
            // runs.
            if (sl != null)
            {
                ResetResults();
                (obj as BackgroundWorker).ReportProgress(0, new AnalysisProgress(0, 0, 0, 0, false));

                Argument arg = e.Argument as Argument;

                for (int j = 0; j < sl.Count; j++)
                {
                    string sourceFilePath = sl[j].sourceFiles;
                    var errors = new List<string>();
                    // Rows whose milestone index is 0 are skipped entirely, so they keep the
                    // WAITING state set by ResetResults.
                    if (sl[j].SelectedMilestoneIndex != 0)
                    {
                        // Only the reference file's keyword order is checked here; the user's file
                        // is checked while it is parsed. A failed check shows its own message box
                        // and marks the row INVALIDFILE without any parsing.
                        bool check = PolygonFormatCheck(GetMilestoneResultFileName(sl[j].SelectedMilestoneIndex), errors, true);
                        if (!check)
                        {
                            sl[j].Stats = Status.INVALIDFILE;
                            var progress = new AnalysisProgress(j, 0, 0, 0, false);
                            progress.invalidFile = true;
                            (obj as BackgroundWorker).ReportProgress(0, progress);
                        }
                        else
                        {
                            // A negative index passes the format check but is not matched, so its
                            // row gets no counts.
                            if (sl[j].SelectedMilestoneIndex > 0)
                            {
                                (obj as BackgroundWorker).ReportProgress(0, new AnalysisProgress(j, 0, 0, 0, false));
                                // The report just sent has full set to false, which updateGUI
                                // shows as PROGRESS. The user's file is parsed without base64
                                // decoding.
                                List<Polygon> resultPolygons = ConstructPolygon2(sourceFilePath, j);

                                // Groups result polygon indexes by their hashCode so that each
                                // reference polygon only compares against candidates with the same
                                // hash instead of scanning every result polygon.
                                Dictionary<int, List<int>> resultIndexesByHash = new Dictionary<int, List<int>>();
                                for (int i = 0; i < resultPolygons.Count; i++)
                                {
                                    if (!resultIndexesByHash.ContainsKey(resultPolygons[i].hashCode))
                                        resultIndexesByHash[resultPolygons[i].hashCode] = new List<int>();
                                    resultIndexesByHash[resultPolygons[i].hashCode].Add(i);
                                }

                                // The reference file is parsed with isEncrypted set, so when it
                                // comes from resources it is base64-decoded first.
                                List<Polygon> referencePolygons = ConstructPolygon2(GetMilestoneResultFileName(sl[j].SelectedMilestoneIndex), j, true);

                                int matched = 0;
                                // Records result indexes already paired, so one result polygon
                                // matches at most one reference polygon. For example, two
                                // identical reference polygons against one equal result polygon
                                // count as 1 match.
                                Dictionary<int, bool> indexMatched = new Dictionary<int, bool>();
                                foreach (Polygon p in referencePolygons)
                                {
                                    if (resultIndexesByHash.ContainsKey(p.hashCode))
                                        foreach (int index in resultIndexesByHash[p.hashCode])
                                        {
                                            // A hash hit is only a candidate: the layer and the
                                            // ordered point lists must also agree, which relies on
                                            // both sides having been through Sort in
                                            // ConstructPolygon2.
                                            if (!indexMatched.ContainsKey(index) && resultPolygons[index].layer == p.layer && resultPolygons[index].points.SequenceEqual(p.points))
                                            {
                                                indexMatched[index] = true;
                                                matched += 1;
                                                // Stops at the first unpaired equal result polygon,
                                                // so each reference polygon counts at most once.
                                                break;
                                            }

                                        }
                                }


                                (obj as BackgroundWorker).ReportProgress(0, new AnalysisProgress(j, referencePolygons.Count, matched, resultPolygons.Count, true));

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the thread that started the worker and applies one AnalysisProgress to the row
        /// at fileIndex.
        /// </summary>
        public void updateGUI(object obj, ProgressChangedEventArgs e)
        {
            AnalysisProgress progress = e.UserState as AnalysisProgress;
            if (!progress.invalidFile)
            {
                if (progress.full)
                {
                    // The row's totalPolygons takes the result file count, while
                    // destinationPolygons, set below, takes the progress totalPolygons.
                    sl[progress.fileIndex].totalPolygons = progress.resultPolygonsCount;
                    sl[progress.fileIndex].polygonsMatched = progress.matchedPolygons;
                    // Both ratios use double division. Accuracy is matched over totalPolygons and
                    // purity is matched over resultPolygonsCount: 60 matched with 80 and 100 gives
                    // accuracy 75 and purity 60. A zero divisor yields NaN or infinity rather than
                    // an exception.
                    sl[progress.fileIndex].accuracy = (double)(progress.matchedPolygons) / (progress.totalPolygons) * 100;
                    sl[progress.fileIndex].purity = (double)(progress.matchedPolygons) / (progress.resultPolygonsCount) * 100;
                    sl[progress.fileIndex].destinationPolygons = progress.totalPolygons;
                    // After the status is set, the report below copies the row's Purity and
                    // Accuracy text, which UploadReport later parses back to numbers.
                    sl[progress.fileIndex].Stats = Status.FULLMATCH;

                    // saving last analysis result
                    LastAnalysisReport = new AnalysisReport
                    {
                        ResultFile = sl[progress.fileIndex].sourceFiles,
                        Milestone = sl[progress.fileIndex].Milestones[sl[progress.fileIndex].SelectedMilestoneIndex],
                        Purity = sl[progress.fileIndex].Purity,
                        Accuracy = sl[progress.fileIndex].Accuracy
                    };
                }
                else
                {
                    // Non-full reports mark PROGRESS only when the row has a positive milestone
                    // index; otherwise the row keeps its state.
                    if (sl[progress.fileIndex].SelectedMilestoneIndex > 0)
                        sl[progress.fileIndex].Stats = Status.PROGRESS;
                }

            }
            else
            {
                sl[progress.fileIndex].Stats = Status.INVALIDFILE;
            }
            // Reassigning and refreshing redraws every row from sl after each report.
            list.ItemsSource = sl;
            list.Items.Refresh();
        }

        /// <summary>
        /// Runs after DoAnalyze returns or throws and always attempts an upload, so every worker
        /// run ends in UploadReport's checks and messages.
        /// </summary>
        public void updateGUICompleted(object obj, RunWorkerCompletedEventArgs e)
        {
            list.ItemsSource = sl;
            list.Items.Refresh();
            UploadReport();
        }

        /// <summary>
        /// Fills the college combo when the window loads. It starts with a single NA entry with id
        /// 0, which stays if the request throws or returns a non-success status.
        /// </summary>
        private async void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var httpClient = new HttpClient();

                var collegeList = new List<CollegeDetails>();
                collegeList.Add(new CollegeDetails() { id = 0, name = "NA" });

                try
                {
                    var response = await httpClient.GetAsync("http://leaderboard.example/admin/list_tests?auth=YOUR_AUTH_KEY");

                    if (response.IsSuccessStatusCode)
                    {
                        // On success the whole list, including the NA entry, is replaced by the
                        // service's list.
                        collegeList = await response.Content.ReadAsAsync<List<CollegeDetails>>();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Could not load college names - " + ex.Message);
                }


                // The combo shows each entry's name field; the outer catch also covers failures
                // while binding here.
                CollegeNameCombo.ItemsSource = collegeList;
                CollegeNameCombo.DisplayMemberPath = "name";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not load college names - " + ex.Message);
            }
        }

        /// <summary>
        /// Posts the last full-match report. It stops with a message if the roll number or college
        /// name is empty or no full match has happened yet; any other failure is shown through the
        /// catch below.
        /// </summary>
        public async void UploadReport()
        {
            try
            {
                var httpClient = new HttpClient();
                string rollNumber = this.rollNumberTextBox.Text;
                string collegeName = this.CollegeNameCombo.Text;


                if (string.IsNullOrEmpty(rollNumber) || string.IsNullOrEmpty(collegeName))
                {
                    MessageBox.Show("Roll Number and College Name should not be empty!");
                    return;
                }

                if (LastAnalysisReport == null)
                {
                    MessageBox.Show("Please do analysis to upload report!");
                    return;
                }

                var collegeList = new List<CollegeDetails>();
                // The college list is fetched again so that the combo text can be mapped to an id;
                // a non-success status aborts the upload through the catch.
                var response = await httpClient.GetAsync("http://leaderboard.example/admin/list_tests?auth=YOUR_AUTH_KEY");
                if (response.IsSuccessStatusCode)
                {
                    collegeList = await response.Content.ReadAsAsync<List<CollegeDetails>>();
                }
                else
                {
                    throw new Exception("failed to get college list");
                }

                // Falls back to id 1 when no name matches; with duplicate names the last match
                // wins.
                int collegeId = 1;
                foreach (var college in collegeList)
                {
                    if (college.name == collegeName)
                    {
                        collegeId = college.id;
                    }
                }

                // The last character of each string is dropped before parsing, so the strings must
                // end in exactly one suffix character; for example "75.5%" becomes 75.5. An empty
                // string makes Substring throw.
                var purity = Convert.ToDouble(LastAnalysisReport.Purity.Substring(0, LastAnalysisReport.Purity.Length - 1));
                var accuracy = Convert.ToDouble(LastAnalysisReport.Accuracy.Substring(0, LastAnalysisReport.Accuracy.Length - 1));

                // The sent status is the plain mean of the two values: accuracy 75 and purity 60
                // give 67.5, sent as "67.5%".
                var status = (accuracy + purity) / 2;
                var request = (HttpWebRequest)WebRequest.Create("http://leaderboard.example/addresult");

                request.ContentType = "application/json";
                request.Method = "POST";

                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    // Milestone fills both testSuite and testCase, the raw accuracy and purity
                    // strings go as checksum and metaData, and ranAt is local time in the sortable
                    // "s" format.
                    string json = JsonConvert.SerializeObject(new
                    {
                        rollNumber = rollNumber,
                        testSuite = LastAnalysisReport.Milestone,
                        testCase = LastAnalysisReport.Milestone,
                        status = $"{status}%",
                        ranAt = DateTime.Now.ToString("s"),
                        hostName = Environment.MachineName,
                        checksum = LastAnalysisReport.Accuracy,
                        metaData = LastAnalysisReport.Purity,
                        testID = $"{collegeId}"
                    });

                    // Disposing the writer closes the request stream, which has to happen before
                    // GetResponse sends the request.
                    streamWriter.Write(json);
                }

                // GetResponse throws on error status codes, which ends in the catch's failure
                // message.
                var httpResponse = (HttpWebResponse)request.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to upload results. - " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a new worker per click and wires DoAnalyze to run in the background with progress
        /// and completion handlers, all attached before RunWorkerAsync.
        /// </summary>
        public void analyze(object sender, RoutedEventArgs e)
        {
            bw = new BackgroundWorker();
            bw.DoWork += this.DoAnalyze;
            bw.WorkerSupportsCancellation = true;
            bw.WorkerReportsProgress = true;
            bw.ProgressChanged += new ProgressChangedEventHandler(updateGUI);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(updateGUICompleted);

            // An empty path starts nothing, so no upload follows; DoAnalyze reads each row's
            // source path from sl.
            if (source.Text != "")
            {
                bw.RunWorkerAsync(new Argument(source.Text));
            }

            // Redraws the list at once; results arrive later through updateGUI.
            list.ItemsSource = sl;
            list.Items.Refresh();
        }


        /// <summary>
        /// Gives the mode that follows a keyword and is used to resynchronize after an out-of-order
        /// keyword: boundary leads to LAYER, layer to XY, xy to ENDEL, and endel or any other token
        /// back to BOUNDARY.
        /// </summary>
        public MainWindow.ParsingMode NextState(string token)
        {
            if (token == "boundary") return ParsingMode.LAYER;
            else if (token == "layer") return ParsingMode.XY;
            else if (token == "xy") return ParsingMode.ENDEL;
            else return ParsingMode.BOUNDARY;
        }

        /// <summary>
        /// A file on disk at path wins and is returned undecoded even when isEncrypted is set.
        /// Otherwise exactly one embedded resource name must end with path, or Single throws.
        /// </summary>
        private Stream GetStream(string path, bool isEncrypted = false)
        {
            if (File.Exists(path))
            {
                return new FileStream(path, FileMode.Open);
            }
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = assembly.GetManifestResourceNames().Single(str => str.EndsWith(path));

            if (!isEncrypted)
            {
                return assembly.GetManifestResourceStream(resourceName);
            }
            else
            {
                // Encrypted resources hold base64 text, which is decoded to UTF-8 and served from
                // memory.
                string base64String = string.Empty;
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    base64String = new StreamReader(stream).ReadToEnd();
                }

                var bytes = Convert.FromBase64String(base64String);
                var decodedString = Encoding.UTF8.GetString(bytes);
                return GenerateStreamFromString(decodedString);
            }
        }

        /// <summary>
        /// Leaves the writer undisposed because disposing it would close the returned stream, and
        /// rewinds to position 0 so readers start at the beginning.
        /// </summary>
        private Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Parses boundary/layer/xy/endel records with a keyword state machine and adds a polygon
        /// only at its endel. Out-of-order keywords and number errors are counted and reported in
        /// message boxes after reading instead of ending it.
        /// </summary>
        public List<Polygon> ConstructPolygon2(string path, int fileIndex, bool isEncrypted = false)
        {
            List<Polygon> PolyList = new List<Polygon>();
            List<int> errorLinesIndex = new List<int>();
            // Counts boundary keywords, so errorLinesIndex records polygon ordinals rather than
            // text line numbers.
            int lineIndex = 0;

            bool wasIncorrectPolyFormat = false;
            int incorrectpolys = 0;

            var reader = GetStream(path, isEncrypted);

            using (var textReader = new StreamReader(reader))
            {
                string token;
                Polygon p = new Polygon();
                ParsingMode mode = ParsingMode.BOUNDARY;

                // Reading ends at the first empty token returned by NextToken.
                while ((token = textReader.NextToken()) != "")
                {
                    int count = 0;
                    try
                    {


                        if (mode == ParsingMode.BOUNDARY && token == "boundary")
                        {

                            lineIndex++;

                            p = new Polygon();
                            mode = ParsingMode.LAYER;
                        }
                        else if (mode == ParsingMode.LAYER && token == "layer")
                        {
                            // The mode advances before the number is parsed, so a bad layer value
                            // is recorded as an error and parsing goes on with the layer left
                            // unset.
                            mode = ParsingMode.XY;
                            p.layer = int.Parse(textReader.NextToken());
                        }
                        else if (mode == ParsingMode.XY && token == "xy")
                        {
                            // The mode also moves to ENDEL first. If a coordinate fails to parse,
                            // the remaining numbers match no branch and are skipped, and the
                            // polygon is still added at endel with the points read so far.
                            mode = ParsingMode.ENDEL;
                            // Each point takes two tokens, so "xy 3" reads six numbers next.
                            count = int.Parse(textReader.NextToken());
                            for (int i = 0; i < count; i++)
                            {
                                int x = int.Parse(textReader.NextToken());
                                int y = int.Parse(textReader.NextToken());
                                p.points.Add(new Point(x, y));
                            }
                        }
                        else if (mode == ParsingMode.ENDEL && token == "endel")
                        {
                            mode = ParsingMode.BOUNDARY;
                            // Points are sorted before storing so DoAnalyze can compare point
                            // lists in order.
                            p.Sort();
                            PolyList.Add(p);
                        }
                        else if (token == "boundary" || token == "layer" || token == "endel" || token == "xy")
                        {
                            // The user is asked once per file. Answering No returns the polygons
                            // finished so far, and later out-of-order keywords are only counted.
                            if (!wasIncorrectPolyFormat)
                            {

                                if (MessageBox.Show($"Incorrect Format at Polygon.No {PolyList.Count + 1} ." + " Do you want to Continue Parsing? ", "Confirmation", MessageBoxButton.YesNo) == MessageBoxResult.No)
                                    return PolyList;
                                wasIncorrectPolyFormat = true;
                            }
                            // A stray boundary drops the half-built polygon and starts a new one;
                            // other stray keywords keep it.
                            if (token == "boundary")
                            {
                                p = new Polygon();
                            }
                            // Only the keyword itself is consumed: a stray layer or xy does not
                            // read its numbers, which then match no branch. For example, layer met
                            // while expecting boundary moves on to expect xy.
                            mode = NextState(token);


                            incorrectpolys += 1;
                        }

                    }
                    catch (Exception ex)
                    {

                        // Each parse failure records the current polygon ordinal; the eleventh
                        // stops reading, and the polygons gathered so far are still returned.
                        errorLinesIndex.Add(lineIndex);
                        if (errorLinesIndex.Count > 10)
                        {
                            break;

                        }
                    }
                }
                if (incorrectpolys > 0)
                    MessageBox.Show($"Incorrect Format : {incorrectpolys} Polygons " + $"\n File : {path}");

                if (errorLinesIndex.Count > 0)
                {
                    MessageBox.Show($"Parsing Error: String to Integer Conversion. Do Regex Search to find the cause [a-zA-Z_]+[0-9]+|[0-9]+[a-zA-Z_]+|[a-zA-Z_]+[0-9]+[a-zA-Z_]+|[0-9]+[a-zA-Z_]+[0-9]+ \n" + $"{errorLinesIndex.Count} Invalid Polygons " + $"\n File : {path}");

                }


                return PolyList;
            }
        }

        /// <summary>
        /// Checks only the order of the four keywords, appending numbered messages to errors and
        /// showing at most the first 20. It returns true when no keyword was out of order, so
        /// numbers and a file ending mid-polygon pass.
        /// </summary>
        private bool PolygonFormatCheck(string path, List<string> errors, bool isEncrypted = false)
        {
            string token;
            ParsingMode mode = ParsingMode.BOUNDARY;
            int count = 0;
            int polygonCount = 0;
            int totalLines = 0;
            int index = 0;
            var sb = new StringBuilder();
            var incorrectFormat = false;
            sb.Append("File : " + path + "\n");
            var assembly = Assembly.GetExecutingAssembly();
            // This lookup requires exactly one matching embedded resource name even when a disk
            // file exists, since Single throws otherwise.
            var resourceName = assembly.GetManifestResourceNames().Single(str => str.EndsWith(path));

            using (Stream reader = GetStream(path, isEncrypted))
            using (var textReader = new StreamReader(reader))
            {
                // The value NextToken leaves in count is added to totalLines and then cleared,
                // giving the line number in each message.
                while ((token = textReader.NextToken(ref count)) != "")
                {
                    totalLines += count;
                    count = 0;
                    if (mode == ParsingMode.BOUNDARY && token == "boundary")
                    {
                        polygonCount++;
                        mode = ParsingMode.LAYER;
                    }
                    else if (mode == ParsingMode.LAYER && token == "layer")
                    {
                        mode = ParsingMode.XY;
                    }
                    else if (mode == ParsingMode.XY && token == "xy")
                    {
                        mode = ParsingMode.ENDEL;
                    }
                    else if (mode == ParsingMode.ENDEL && token == "endel")
                    {
                        mode = ParsingMode.BOUNDARY;
                    }
                    else if (token == "boundary" || token == "layer" || token == "endel" || token == "xy")
                    {
                        incorrectFormat = true;
                        // For example, finding xy while expecting boundary adds a message numbered
                        // 1 naming both, and the mode then follows NextState.
                        errors.Add(++index + ") Expected \"" + mode.ToString().ToLower() + "\" but found \"" + token + "\" at line no : " + totalLines + "\n");

                        mode = NextState(token);
                    }
                }
            }
            if (!incorrectFormat)
            {
                return true;
            }
            else
            {
                if (errors.Count > 20)
                    MessageBox.Show(string.Join("\n", errors.GetRange(0, 20)) + "\n....");
                else
                    MessageBox.Show(string.Join("\n", errors));
            }

            return false;
        }

        private void NotifyPropertyChanged(String Obj)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(Obj));
            }
        }
        /// <summary>
        /// Reads only embedded resources, with no order checks. boundary starts a polygon and layer
        /// sets its layer, and the polygon is added as soon as its xy list is read. As a result
        /// endel is ignored, and a second xy within one boundary adds the same polygon again.
        /// </summary>
        public List<Polygon> ConstructPolygonFast(string path, int fileIndex)
        {
            List<Polygon> PolyList = new List<Polygon>();
            List<int> errorLinesIndex = new List<int>();
            int lineIndex = 0;
            int incorrectpolys = 0;
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = assembly.GetManifestResourceNames().Single(str => str.EndsWith(path));
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var textReader = new StreamReader(stream))
            {
                string token;
                Polygon p = new Polygon();
                while ((token = textReader.NextToken()) != "")
                {
                    try
                    {
                        if (token == "boundary")
                        {
                            lineIndex++;

                            p = new Polygon();
                        }

                        else if (token == "layer")
                            p.layer = int.Parse(textReader.NextToken());
                        else if (token == "xy")
                        {
                            var count = int.Parse(textReader.NextToken());

                            for (int i = 0; i < count; i++)
                            {
                                int x = int.Parse(textReader.NextToken());
                                int y = int.Parse(textReader.NextToken());
                                p.points.Add(new Point(x, y));
                            }
                            p.Sort();
                            PolyList.Add(p);
                        }
                    }
                    catch (Exception ex)
                    {

                        // Records the polygon ordinal for each parse failure and stops after the
                        // eleventh.
                        errorLinesIndex.Add(lineIndex);
                        if (errorLinesIndex.Count > 10)
                        {
                            break;

                        }
                    }
                }
                if (incorrectpolys > 0)
                    MessageBox.Show($"Incorrect Structure : {incorrectpolys} Polygons " + $"\n File : {path}");

                // One to nine errors report their count; ten or more report only that the limit
                // was passed.
                if (errorLinesIndex.Count < 10 && errorLinesIndex.Count > 0)
                {
                    MessageBox.Show($"Parsing Error: {errorLinesIndex.Count} Invalid Polygons " + $"\n File : {path}");

                }
                else if (errorLinesIndex.Count >= 10)
                {
                    MessageBox.Show($"Parsing Error: Invalid Polygons > 10 " + $"\n File : {path}");


                }
                return PolyList;
            }
        }
        /// <summary>
        /// A line-based parser for embedded resources. A line containing boundary starts a polygon,
        /// the next line's second word is the layer, one line is skipped, and the words after the
        /// first two on the following line are x y pairs. Further pair lines are read until one
        /// contains endel.
        /// </summary>
        public List<Polygon> ConstructPolygon(string path)
        {
            List<Polygon> PolyList = new List<Polygon>();
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = assembly.GetManifestResourceNames().Single(str => str.EndsWith(path));
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var file = new StreamReader(stream))
            {
                string line;

                while ((line = file.ReadLine()) != null)
                {
                    if (line.Contains("boundary"))
                    {
                        var p = new Polygon();
                        var layer = int.Parse(file.ReadLine().Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries)[1]);
                        file.ReadLine();

                        line = file.ReadLine();
                        var words = line.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries).Skip(2).ToArray();

                        p.layer = layer;
                        // A line holding endel ends the loop before its words are read; reaching
                        // the end of input first makes ReadLine return null and Split throw.
                        while (!line.Contains("endel"))
                        {
                            var enum1 = words.GetEnumerator();
                            while (enum1.MoveNext())
                            {
                                int x = int.Parse((string)enum1.Current);
                                // Values are taken in pairs, so an odd count on a line makes this
                                // MoveNext run past the end and reading Current throws.
                                enum1.MoveNext();
                                int y = int.Parse((string)enum1.Current);
                                p.points.Add(new Point(x, y));
                            }

                            line = file.ReadLine();
                            words = line.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                        }

                        p.Sort();


                        PolyList.Add(p);
                    }

                }
                return PolyList;
            }
        }

    }
}
