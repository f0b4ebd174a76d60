using Assets.HttpService;
using Elvizo;
using LitJson;
using System;
using System.Collections.Generic;

public class MailsDataManager
{
    private static MailsDataManager mInstance = null;

    private int mMailsUnreadedCount = 0;

    public bool initialiazed = false;
    public bool receieveAll = false;
    public bool hasNewMails = false;

    public List<MailData> mails = null;
    public List<List<ItemData>> attachmentsInMails = new List<List<ItemData>>();
    public List<int> indexsOfMailsWithUnReceievedAttachments = new List<int>();

    public Action onMailsListUpdated;
    public Action onMailDeleted;
    public Action<int> onMailReaded;
    public Action<int> onMailAttachmentsReceieved;

    public Action<bool> alert;

    public string readMailIdCache = string.Empty;
    public string deleteMailIdCache = string.Empty;
    public int autoDeleteDays = 7;

    private class Items
    {
        public class ItemInfo
        {
            public int item_id;
            public int item_num;
        }

        public List<ItemInfo> items = new List<ItemInfo>();
    }

    public static MailsDataManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MailsDataManager();
            }

            return mInstance;
        }
    }

    public bool hasAttachmentsNotReceieved
    {
        get
        {
            if (!initialiazed)
            {
                return false;
            }

            bool flag = false;

            for (int i = 0; i < mails.Count; i++)
            {
                if (attachmentsInMails[i] == null || mails[i].state == "2")
                {
                    continue;
                }

                flag = true;
                break;
            }

            return flag;
        }
    }

    private List<ItemData> StringToItems(string rewards)
    {
        Items items = JsonMapper.ToObject<Items>(rewards);

        if (items == null || items.items.Count <= 0)
        {
            return null;
        }

        List<ItemData> list = new List<ItemData>();

        for (int i = 0; i < items.items.Count; i++)
        {
            ItemData itemData = new ItemData();

            itemData.ItemId = (uint)items.items[i].item_id;
            itemData.ItemNum = (uint)items.items[i].item_num;
            list.Add(itemData);
        }

        return list;
    }

    public bool ReceieveAllAble()
    {
        return indexsOfMailsWithUnReceievedAttachments.Count > 0;
    }

    public void UpdateMailsList(MailsListResponse res)
    {
        if (res.data == null)
        {
            return;
        }

        this.initialiazed = false;
        mMailsUnreadedCount = 0;

        mails = null;

        attachmentsInMails.Clear();
        indexsOfMailsWithUnReceievedAttachments.Clear();

        autoDeleteDays = res.data.valid_days;

        mails = res.data.mails;

        if (mails != null && mails.Count > 0)
        {
            for (int i = 0; i < mails.Count; i++)
            {
                attachmentsInMails.Add(StringToItems(mails[i].rewards));

                if (attachmentsInMails[i] != null && mails[i].state != "2")
                {
                    indexsOfMailsWithUnReceievedAttachments.Add(i);
                }

                if (mails[i].state == "0")
                {
                    mMailsUnreadedCount++;
                }
            }

            if (onMailsListUpdated != null)
            {
                onMailsListUpdated();
            }
        }

        this.initialiazed = true;
    }

    public void NewMailsNotify(CheckNewMailsResponse res)
    {
        if (res.data == null)
        {
            return;
        }

        hasNewMails = res.data.new_mail == "1";


        if (alert != null)
        {
            alert(hasNewMails || hasAttachmentsNotReceieved);
        }

        if (hasNewMails)
        {
            initialiazed = false;
            Common.Singleton<GameNetManager>.singleton.SendGetMailsList();
        }
    }

    public void NewMailsNotify(MailNoticeNew res)
    {
        hasNewMails = true;

        if (alert != null)
        {
            alert(true);
        }

        initialiazed = false;
        Common.Singleton<GameNetManager>.singleton.SendGetMailsList();
    }

    public void ReadMail(BasicResponse res)
    {
        if (res.status != 0)
        {
            return;
        }

        for (int i = 0; i < mails.Count; i++)
        {
            if (mails[i].id == readMailIdCache)
            {
                mails[i].state = "1";
                readMailIdCache = string.Empty;

                mMailsUnreadedCount--;
                if (onMailReaded != null)
                {
                    onMailReaded(i);
                }

                if (hasNewMails)
                {
                    hasNewMails = mMailsUnreadedCount > 0;

                    if (!hasNewMails && alert != null)
                    {
                        alert(hasAttachmentsNotReceieved);
                    }
                }

                break;
            }
        }
    }

    public void ReceieveMailAttachments(MailRewardResponse res)
    {
        for (int i = 0; i < mails.Count; i++)
        {
            if (mails[i].id == res.MailId.ToString())
            {
                mails[i].state = "2";

                if (res.Items == null || res.Items.Count <=0)
                {
                    SaveDataManager.singleton.itemsSave.OnItemsObtained(attachmentsInMails[i]);
                }
                else
                {
                    SaveDataManager.singleton.itemsSave.OnItemsObtained(res.Items);
                }

                indexsOfMailsWithUnReceievedAttachments.Remove(i);

                if (onMailAttachmentsReceieved != null)
                {
                    onMailAttachmentsReceieved(i);
                }

                break;
            }
        }
    }

    public void DeleteMail(BasicResponse res)
    {
        if (res.status != 0)
        {
            return;
        }

        for (int i = 0; i < mails.Count; i++)
        {
            if (mails[i].id == deleteMailIdCache)
            {
                mails.RemoveAt(i);
                attachmentsInMails.RemoveAt(i);

                deleteMailIdCache = string.Empty;

                if (onMailDeleted != null)
                {
                    onMailDeleted();
                }

                break;
            }
        }
    }
}
