/*
 * Builds the system menu's button list and routes each button's SystemFuncID to a page, a popup, a
 * URL or the community bridge. CreateList adds the community button and the serial-number button
 * only when the server's version value for their config key equals 1; the other buttons are always
 * listed. OnButtonClick opens most entries as next pages and shows announcements and download as
 * popups. It opens the contact URL with the invite code appended and hands the community entry to
 * CommunityBridge.
 */
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.SystemConfig;
using DivinaMProtocol.Tutorial;
using Galnevia.Common;
using UnityEngine;


    public class SystemOptionController : FuncListPanel<SystemOptionController.SystemFuncID>
    {
        public SystemOptionController()
        {

        }
        public override string Title
        {
            get
            {
                return ConstDataUtil.GetUIText(364);
            }
        }

        public override List<ButtonListParam> CreateList()
        {
            List<ButtonListParam> rtn = new List<ButtonListParam>();
            // This entry sets no iCommandID and so relies on the field's default to pick its
            // command; SETTING is the enum's 0 value.
            rtn.Add(new ButtonListParam()
            {
                buttonText = ConstDataUtil.GetUIText(365),
            }
                );
			// This is a server-controlled switch: the button appears only when the version value
			// is exactly 1, and any other value hides it.
			if (Singleton<GameServerService>.Instance.GetVersion (VersionType.DivinaMobileCS_DevelopConfig_appUrl) == 1)
			{
	            rtn.Add(new ButtonListParam()
	            {
					iCommandID = (int)SystemFuncID.LOBI_LINK,
					buttonText = ConstDataUtil.GetUIText(1362),
	            }
	            );
			}
			// The same switch is used for the serial-number button, keyed on the contact-us config
			// value.
			if (Singleton<GameServerService>.Instance.GetVersion (VersionType.DivinaMobileCS_DevelopConfig_contractUs) == 1)
			{
				rtn.Add(new ButtonListParam()
				{
					iCommandID = (int)SystemFuncID.SERIALNUMBER,
					buttonText = ConstDataUtil.GetUIText(367),
				}
				);
			}
            rtn.Add(new ButtonListParam()
            {
                iCommandID = (int)SystemFuncID.ANNOUNCE,
                buttonText = ConstDataUtil.GetUIText(368),
            }
                );
            rtn.Add(new ButtonListParam()
            {
                iCommandID = (int)SystemFuncID.HELP,
                buttonText = ConstDataUtil.GetUIText(369),
            }
                );
            rtn.Add(new ButtonListParam()
            {
                iCommandID = (int)SystemFuncID.DOWNLOAD,
                buttonText = ConstDataUtil.GetUIText(813),
            }
                );
            rtn.Add(new ButtonListParam()
            {
                iCommandID = (int)SystemFuncID.CHANGE_NAME,
                buttonText = ConstDataUtil.GetUIText(928),
            }
                );
            rtn.Add(new ButtonListParam()
            {
                iCommandID = (int)SystemFuncID.CHANGE_NOTE,
                buttonText = ConstDataUtil.GetUIText(1329),
            }
                );
            rtn.Add(new ButtonListParam()
            {
                iCommandID = (int)SystemFuncID.INHERITANCE,
                buttonText = ConstDataUtil.GetUIText(887),
            }
                );
            rtn.Add(new ButtonListParam()
            {
                iCommandID = (int)SystemFuncID.CONTANCT_US,
                buttonText = ConstDataUtil.GetUIText(983),
            }
                );

            return rtn;
        }

        /// <summary>
        /// Values are cast to and from iCommandID, so existing numbers must stay fixed; 8 is not
        /// used.
        /// </summary>
        public enum SystemFuncID
        {
            SETTING = 0,
            SERIALNUMBER = 1,
            ANNOUNCE = 2,
            HELP = 3,
            DOWNLOAD = 4,
            CHANGE_NAME = 5,
            INHERITANCE = 6,
            CONTANCT_US = 7,
            CHANGE_NOTE = 9,
			LOBI_LINK = 10
        }

		/// <summary>
		/// Any value without a case does nothing.
		/// </summary>
		public override void OnButtonClick(SystemFuncID type)
        {
            switch (type)
            {
                case SystemFuncID.SETTING:
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.Setting, null);
                    break;

                case SystemFuncID.SERIALNUMBER:
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.Exchange_SerialNumber, null);
                    break;

                case SystemFuncID.ANNOUNCE:
                    Singleton<UIManager>.Instance.Popup(UIName.Bulletin, null, false, false, false);
                    break;

                case SystemFuncID.HELP:
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.Help, null);
                    break;

                case SystemFuncID.DOWNLOAD:
                    Singleton<UIManager>.Instance.Popup(UIName.DOWNLOAD_ALL, null, false, false, false);
                    break;

                case SystemFuncID.CHANGE_NAME:
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.ChangePlayerName, null);
                    break;

                case SystemFuncID.CHANGE_NOTE:
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.ChangePlayerNote, null);
                    break;

                case SystemFuncID.INHERITANCE:
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.SetInheritance, null);
                    break;

				case SystemFuncID.CONTANCT_US:
					// The invite code is appended as a UDID query parameter; for example, base URL
					// X and code ABC give X?UDID=ABC.
					Application.OpenURL(string.Format("{0}?UDID={1}", Config.ContanctUsUrl, ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InviteCode));
		            break;

				case SystemFuncID.LOBI_LINK:
					CommunityBridge.officialCommunityHandler();
					break;
            }
        }

        protected override void OnReset()
        {

        }
    }
