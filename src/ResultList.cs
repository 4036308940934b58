/*
 * ResultList is a bindable row describing one analysis result. It holds source files, polygon
 * counts, accuracy, purity, a status and a milestone choice, and exposes them as display strings.
 * Setting Stats also picks the status image path, and StatusString turns the status into text.
 * Only SelectedMilestoneIndex raises PropertyChanged, so changes to the other fields reach a
 * binding only when it reads them again.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System;

namespace PolygonMatcher
{
    public class ResultList : INotifyPropertyChanged
    {
        public string sourceFiles;
        /// <summary>
        /// Kept as long and shown through string properties.
        /// </summary>
        public long totalPolygons, polygonsMatched, destinationPolygons;
        public string imageSource;
        private Status status;
        /// <summary>
        /// These are read as percentages; the properties round them and append "%".
        /// </summary>
        public double accuracy, purity;
        /// <summary>
        /// Index into Milestones, where 0 is the blank entry.
        /// </summary>
        public int selectedMilestoneIndex;
        public string SourceFiles
        {
            get { return sourceFiles; }
            set { sourceFiles = value; }
        }
        public ObservableCollection<String> Milestones { get; set; }
        public int SelectedMilestoneIndex
        {
            get { return selectedMilestoneIndex; }
            set {
                selectedMilestoneIndex = value;
                NotifyPropertyChanged("SelectedMilestoneIndex");
            }
        }
        public string ImageSource { get { return imageSource; } }
        public string PolygonsMatched { get { return polygonsMatched.ToString();} }
        /// <summary>
        /// For example, accuracy 97.12345 becomes "97.123%".
        /// </summary>
        public string Accuracy { get { return (Math.Round(accuracy, 3)).ToString() + "%"; } }
        public string Purity { get { return (Math.Round(purity, 3)).ToString() + "%"; } }
        public string TotalPolygons { get { return totalPolygons.ToString(); } }
        public string DestinationPolygons { get { return destinationPolygons.ToString(); } }
        public string StatusString
        {
            get
            {
                // Any status other than WAITING, PROGRESS or INVALIDFILE reads as "Analyzed".
                if (status == Status.WAITING)
                    return "Waiting to be Analyzed";
                else if (status == Status.PROGRESS)
                    return "Analyzing";
                else if (status == Status.INVALIDFILE)
                    return "Incorrect Format";
                else
                    return "Analyzed";
            }
        }
        public Status Stats
        {
            get { return status; }
            set
            {
                status = value;
                // Statuses not listed here leave imageSource at its previous path.
                if (status == Status.WAITING)
                    imageSource = "img/loading.png";
                else if (status == Status.PROGRESS)
                    imageSource = "img/progress.png";
                else if (status == Status.PARTIALMATCH || status == Status.INVALIDFILE)
                    imageSource = "img/wrong.png";
                else if (status == Status.FULLMATCH)
                    imageSource = "img/right.png";
            }
        }
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        public ResultList()
        {
            // Goes through the Stats setter so imageSource starts as the loading image.
            Stats = Status.WAITING;
            // The leading empty string leaves index 0 as "no milestone", so Milestone-n sits at
            // index n, from 1 to 7.
            Milestones = new ObservableCollection<string>()
            {
                ""
                ,"Milestone-1"
                ,"Milestone-2"
                ,"Milestone-3"
                ,"Milestone-4"
                ,"Milestone-5"
                ,"Milestone-6"
                ,"Milestone-7"
            };
        }
        private void NotifyPropertyChanged(string Obj)
        {
            if(PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(Obj));
        }
    }
}
