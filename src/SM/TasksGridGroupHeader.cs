/*
 * Header for a group of task rows. It shows the group's date and total duration in grey. The date
 * is blank for null or today, otherwise weekday, month name and two-digit day.
 */
using System;
using Gtk;

namespace SM
{
    [System.ComponentModel.ToolboxItem(true)]
    public partial class TasksGridGroupHeader : Bin
    {
        public TasksGridGroupHeader()
        {
            this.Build();
			
			lblDate.ModifyFg(StateType.Normal, new Gdk.Color(163, 163, 163));
			lblDuration.ModifyFg(StateType.Normal, new Gdk.Color(163, 163, 163));
        }
        
        public DateTime? Date {
			set {
				lblDate.LabelProp = value.HasValue && value.Value.Date != DateTime.Now.Date ? value.Value.ToString("dddd, MMMM dd") : "";
			}
		}
		
		public TimeSpan Duration {
			set {
				// Same hours:minutes format as TaskButton.Time, with uncapped hours.
				lblDuration.LabelProp = String.Format("{0:0}h:{1:00}m", (int)value.TotalHours, value.Minutes);
			}
		}
    }
}
