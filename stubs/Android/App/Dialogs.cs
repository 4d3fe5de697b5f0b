// Stand-in for Mono.Android (Xamarin.Android): Android.App dialogs (Dialog, AlertDialog(+Builder), ProgressDialog, DatePickerDialog).
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; private set; }

        public event EventHandler ShowEvent;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            DeviceHost.DialogShown(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Hide()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            DeviceHost.DialogClosed(this);
        }

        public void Dismiss()
        {
            bool wasShowing = IsShowing;
            Hide();
            if (wasShowing)
                DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel()
        {
            // CancelEvent fires on every call, even when the dialog is hidden or already
            // cancelled; Android delivers the cancel notification only once per showing.
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>
        /// The flag is only stored; nothing in this stub reads it, whereas in Android a
        /// non-cancelable dialog is not cancelled by the Back key or by a touch outside it.
        /// </summary>
        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public virtual void SetTitle(string title)
        {
            Title = title;
        }
    }

    public class AlertDialog : Dialog
    {
        readonly Dictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new Dictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
        EventHandler<DialogClickEventArgs> itemHandler;

        protected internal AlertDialog(Context context)
            : base(context)
        {
        }

        public string Message { get; private set; }
        public string[] Items { get; private set; }
        public View View { get; private set; }

        public void SetMessage(string message)
        {
            Message = message;
        }

        public void SetView(View view)
        {
            View = view;
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons[(DialogButtonType)whichButton] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
        }

        internal void SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
        {
            Items = items;
            itemHandler = handler;
        }

        public string GetButtonText(DialogButtonType which)
        {
            KeyValuePair<string, EventHandler<DialogClickEventArgs>> button;
            return buttons.TryGetValue(which, out button) ? button.Key : null;
        }

        public void PressButton(DialogButtonType which)
        {
            KeyValuePair<string, EventHandler<DialogClickEventArgs>> button;
            if (buttons.TryGetValue(which, out button) && button.Value != null)
                button.Value(this, new DialogClickEventArgs((int)which));
            Dismiss();
        }

        public void PressItem(int index)
        {
            if (itemHandler != null)
                itemHandler(this, new DialogClickEventArgs(index));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>>();

            public Builder(Context context)
            {
                this.context = context;
            }

            Builder Add(Action<AlertDialog> step)
            {
                steps.Add(step);
                return this;
            }

            public Builder SetTitle(string title) { return Add(d => d.SetTitle(title)); }
            public Builder SetMessage(string message) { return Add(d => d.SetMessage(message)); }
            public Builder SetMessage(int messageId) { return SetMessage(context.GetString(messageId)); }
            public Builder SetView(View view) { return Add(d => d.SetView(view)); }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { return Add(d => d.SetItems(items, handler)); }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return Add(d => d.SetButton((int)DialogButtonType.Positive, text, handler)); }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetPositiveButton(context.GetString(textId), handler); }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return Add(d => d.SetButton((int)DialogButtonType.Negative, text, handler)); }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetNegativeButton(context.GetString(textId), handler); }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { return Add(d => d.SetButton((int)DialogButtonType.Neutral, text, handler)); }
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetNeutralButton(context.GetString(textId), handler); }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                foreach (var step in steps)
                    step(dialog);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context)
            : base(context)
        {
        }

        public bool Indeterminate { get; set; }

        public static ProgressDialog Show(Context context, string title, string message)
        {
            return Show(context, title, message, false, false);
        }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            return Show(context, title, message, indeterminate, false);
        }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
        {
            var dialog = new ProgressDialog(context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.Indeterminate = indeterminate;
            dialog.SetCancelable(cancelable);
            dialog.Show();
            return dialog;
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs> callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            this.callBack = callBack;
            UpdateDate(year, monthOfYear, dayOfMonth);
            SetButton((int)DialogButtonType.Positive, context.GetString(Android.Resource.String.Ok), (s, e) =>
            {
                if (this.callBack != null)
                    this.callBack(this, new DateSetEventArgs(SelectedDate.Year, SelectedDate.Month - 1, SelectedDate.Day));
            });
            SetButton((int)DialogButtonType.Negative, context.GetString(Android.Resource.String.Cancel), null);
        }

        public DateTime SelectedDate { get; private set; }

        public void UpdateDate(int year, int monthOfYear, int dayOfMonth)
        {
            SelectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            SetTitle(SelectedDate.ToString("ddd, MMM d, yyyy", CultureInfo.InvariantCulture));
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; private set; }
            public int MonthOfYear { get; private set; }
            public int DayOfMonth { get; private set; }

            public DateTime Date
            {
                get { return new DateTime(Year, MonthOfYear + 1, DayOfMonth); }
            }
        }
    }
}
