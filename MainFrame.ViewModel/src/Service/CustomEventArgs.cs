using System;
using System.Collections.Generic;
using System.Windows;
using MainFrame.Model;
using MainFrame.ViewModel;

namespace MainFrame.Service.CustomEventArgs
{
    public class SelectedPageEventArgs : EventArgs
    {
        public SelectedPageEventArgs(PageModel pageModel)
        {
            this.PageModel = pageModel;
        }

        public PageModel PageModel { get; private set; }
    }

    public class GoToPageEventArgs : EventArgs
    {
        public GoToPageEventArgs(int pageID)
        {
            this.PageID = pageID;
        }

        public int PageID { get; private set; }
    }

    public class GetControlListEventArgs : EventArgs
    {
        public GetControlListEventArgs(List<string> controlList)
        {
            this.ControlList = controlList;
        }

        public List<string> ControlList { get; private set; }
    }

    public class UpdatePageLocationEventArgs : EventArgs
    {
        public UpdatePageLocationEventArgs(Vector moveVec, Vector sizeVec)
        {
            this.MoveVec = moveVec;
            this.SizeVec = sizeVec;
        }

        public Vector MoveVec { get; private set; }
        public Vector SizeVec { get; private set; }
    }

    public class UpdateSysBarStateEventArgs : EventArgs
    {
        public UpdateSysBarStateEventArgs(CommandViewModel command)
        {
            this.Command = command;
        }

        public CommandViewModel Command { get; private set; }
    }
}
