/*
 * Keeps Outlook contact items in step with incoming VCard records, using an in-memory cache of
 * ContactItems keyed by folder name and then by the X-IS-CID value. The static constructor hooks
 * the add, modify, enterprise-modify and delete handlers into SyncHandler, and _Application must
 * be set before any of them runs, because that sets up the Contacts root folder. Each
 * add-or-modify entry point finds the CID, checks the cache, and calls AddContact or
 * ModifyContact. Both of those flatten the card with InitializeDictionary and write it onto the
 * item with MapContactInfo. Values with no matching Outlook field go to the contact Body through
 * the Merge*InBody helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;

using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
using WellaFen.TianShu.VCardProtocal;
using WellaFen.TianShu.VCardProtocal.VCardPropertyWrap;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using System.Runtime.InteropServices;
using TsExtensionPropertyName = WellaFen.TianShu.VCardProtocal.TsExtensionPropertyName;

namespace WellaFen.CamCard.Outlook.COM.Manage.Sync
{
	internal static class ContactDataSyncHandler
	{
		/// <summary>
		/// Outlook application used to create items. It is assigned only through the _Application
		/// setter, which also sets FolderContacts.
		/// </summary>
		private static NetOffice.OutlookApi.Application _application;
		/// <summary>
		/// Default Contacts folder. The personal and enterprise subfolders are created and looked
		/// up under it by name.
		/// </summary>
		private static NetOffice.OutlookApi.MAPIFolder FolderContacts;//获取通讯簿文件夹

		static bool HasRecordNotExistSugesstionContactFolderLog = false;
		/// <summary>
		/// Runs before the first use of any static member of this class, so the SyncHandler
		/// callbacks are registered no later than the first assignment to _Application.
		/// </summary>
		static ContactDataSyncHandler()
		{
			// Personal cards use one entry point for both added and modified events;
			// AddOrModifyPersonalContact itself decides between adding and updating by checking
			// the cache.
			SyncHandler.ContactAdded = AddOrModifyPersonalContact;
			SyncHandler.ContactModified = AddOrModifyPersonalContact;

			SyncHandler.EnterpriseContactModified = AddOrModifyEnterpriseContact;
			SyncHandler.ContactDeleted = DeleteContact;
		}
		/// <summary>
		/// Must be assigned before any sync call, because AddContact calls _Application.CreateItem
		/// and uses FolderContacts.
		/// </summary>
		public static NetOffice.OutlookApi.Application _Application
		{
			set
			{
				_application = value;
				// Resolves the store's default Contacts folder through the MAPI namespace at the
				// moment the application is assigned.
				FolderContacts = _application.GetNamespace("MAPI").GetDefaultFolder(NetOffice.OutlookApi.Enums.OlDefaultFolders.olFolderContacts); ;
			}
            get { return _application; }
		}
		/// <summary>
		/// 添加联系人的方法
		/// </summary>
		/// <param name="_VCard">用于保存联系人信心</param>
		/// <returns></returns>
		private static bool AddContact(VCard _VCard, bool targetPersonalFolder)
		{
			//W: 添加联系人，先检测该联系人是否已经添加过
			VCardItem CIDProperty = _VCard.Properties.Find(delegate(VCardItem p) { return p.Name == "X-IS-CID"; });
			// A card without an X-IS-CID property cannot be keyed in the cache, so it is not
			// added.
			if (CIDProperty == null)
			{
				return false;
			}

			// The item is created in Outlook's default location and later moved into the target
			// subfolder once its fields are filled.
			NetOffice.OutlookApi.ContactItem myItem = (ContactItem)_Application.CreateItem(NetOffice.OutlookApi.Enums.OlItemType.olContactItem);

			string folderName = "";
			if (targetPersonalFolder)
			{
				folderName = GlobalCache.CamCardUserContactsFolderName;

			}
			else
			{
				//如果不是，则添加到企语名片夹
				folderName = GlobalCache.EnterpriseCamCardUserContactsFolderName;
			}

			// The cache doubles as the record of which subfolders exist: a missing key means the
			// subfolder is created here and given an empty CID map.
			if (!ContactCache.ContactList.ContainsKey(folderName))
			{
				try
				{
					MAPIFolder newFolder = FolderContacts.Folders.Add(folderName);
					// Makes the new subfolder appear as an Outlook address book.
					newFolder.ShowAsOutlookAB = true;

					ContactCache.ContactList.Add(folderName, new Dictionary<string, ContactItem>());
					Logger.WriteInfo("Contact Data Sync Handler", string.Format("Creat folder successfully: {0}", folderName));
				}
				catch(Exception ex1)
				{
					Logger.WriteException("Contact Data Sync Handler", string.Format("Create Folder:{0} Occurs Error", folderName), ex1);

					// On a failed create, every '.' in the name becomes '_' and the create is
					// tried once more; for example "a.b" becomes "a_b". If this second attempt
					// throws, the exception propagates out of AddContact.
					folderName = folderName.Replace('.', '_');//重试一遍，替换不合法字符
					
					if (targetPersonalFolder)
					{
						// The changed name is written back to GlobalCache so later adds, modifies
						// and deletes look up the same folder and cache key.
						GlobalCache.CamCardUserContactsFolderName = folderName;
						
					}
					else
					{
						GlobalCache.EnterpriseCamCardUserContactsFolderName = folderName;
					}

					MAPIFolder newFolder = FolderContacts.Folders.Add(folderName);
					newFolder.ShowAsOutlookAB = true;

					ContactCache.ContactList.Add(folderName, new Dictionary<string, ContactItem>());
					Logger.WriteInfo("Contact Data Sync Handler", string.Format("Creat folder successfully: {0}", folderName));
				}
			}

			// From here on, folderName is guaranteed to have a cache entry, either one that
			// existed already or one just created.
			Dictionary<string, ContactItem> cachedContacts = ContactCache.ContactList[folderName];

			try
			{
				Dictionary<string, List<PropertyHelp>> PropertyDictionary = InitializeDictionary(_VCard.Properties);

				// A CID already in this folder's cache makes the add return false, so duplicates
				// are never created. Callers normally route such cards to ModifyContact instead.
				if (cachedContacts.ContainsKey(PropertyDictionary["X-IS-CID"].FirstOrDefault().Value.ToString()))
				{
					return false;
				}



				MapContactInfo(PropertyDictionary, myItem);

				try
				{
					// Move returns the item in its new folder, and that returned item replaces
					// myItem so the cache holds the moved copy.
					myItem = (ContactItem)myItem.Move(FolderContacts.Folders[folderName]);
				}
				catch (COMException ex)
				{
					// A failed move is only logged; the item stays where it was created and is
					// still cached below.
					Logger.WriteException("Contact Data Sync Handler", string.Format("Move contact {0} to folder {1} failed", PropertyDictionary["X-IS-CID"].FirstOrDefault().Value, folderName), ex);
				}


				// Registers the contact under its CID, so the next card with this CID goes through
				// ModifyContact and DeleteContact can find it.
				cachedContacts.Add(PropertyDictionary["X-IS-CID"].FirstOrDefault().Value.ToString(), myItem);

				return true;
			}
			catch (Exception ex)
			{
				Logger.Instance.Log(LogLevel.Error, "ContactHandle", "Add Contact Error", ex);
				return false;
			}
		}
		/// <summary>
		/// 修改联系人的方法
		/// </summary>
		/// <param name="_VCard">用于保存联系人信心</param>
		/// <returns></returns>
		private static bool ModifyContact(VCard _VCard, bool targetPersonalFolder)
		{
			VCardItem CIDProperty = _VCard.Properties.Find(delegate(VCardItem p) { return p.Name == "X-IS-CID"; });

			VCardItem LastUpdateTimeProerty = _VCard.Properties.Find(delegate(VCardItem p) { return p.Name == GlobalCache.ExtensionLastUpdateTimePropertyName; });


			string folderName = "";
			if (targetPersonalFolder)
			{
				folderName = GlobalCache.CamCardUserContactsFolderName;

			}
			else
			{
				//如果不是，则添加到企语名片夹
				folderName = GlobalCache.EnterpriseCamCardUserContactsFolderName;
			}

			// Indexes the cache without checking for the folder. Both public callers reach this
			// method only after confirming the folder and the CID are cached.
			Dictionary<string, ContactItem> cachedContacts = ContactCache.ContactList[folderName];
			try
			{
				if (!cachedContacts.ContainsKey(CIDProperty.DecodedValue.ToString()))
				{
					return false;
				}

				ContactItem myItem = cachedContacts[CIDProperty.DecodedValue.ToString()];

				//判断更新时间
				NetOffice.OutlookApi.UserProperty lastEditTimeProperty = myItem.UserProperties.Find(GlobalCache.ExtensionLastUpdateTimePropertyName);
				if (lastEditTimeProperty != null)
				{
					// Identical last-update stamps (compared as strings) mean the card has not
					// changed, so the call counts as success with no write. When the item has no
					// stored stamp, it is always rewritten.
					if (LastUpdateTimeProerty != null && lastEditTimeProperty.Value.ToString() == LastUpdateTimeProerty.DecodedValue.ToString())
					{
						//不更新
						return true;
					}
                    // Logs the stored and incoming stamps when they differ; the incoming side is
                    // logged as null if the card lacks the property.
                    Logger.WriteInfo(string.Empty, string.Format("{0} : {1}", lastEditTimeProperty.Value, LastUpdateTimeProerty != null ? LastUpdateTimeProerty.DecodedValue : null));
				}

				Dictionary<string, List<PropertyHelp>> propertyDictionary = InitializeDictionary(_VCard.Properties);
				// Clears the full name before the name parts from the card are written by
				// MapContactInfo.
				myItem.FullName = "";
				MapContactInfo(propertyDictionary, myItem);
				// Unlike AddContact, which relies on Move, the modified item is saved explicitly
				// here.
				myItem.Save();
				return true;
			}
			catch (Exception ex)
			{
				Logger.Instance.Log(LogLevel.Error, "ContactHandle", "Modify Contact Error", ex);
				return false;
			}
		}
		//名片夹中使用CID区分联系人
		public static bool AddOrModifyPersonalContact(VCard _VCard)
		{
			// CID lookup by exact property name. The first matching property wins if the card has
			// several.
			VCardItem CIDProperty = _VCard.Properties.Find(delegate(VCardItem p) { return p.Name == "X-IS-CID"; });

			//如果cid属性为空，跳出，不添加此名片
			if (CIDProperty == null)
			{
				// A card without a CID is reported as handled (true), so it is skipped rather than
				// treated as a failure.
				return true;//没找到CID属性就返回
			}


			string folderName = GlobalCache.CamCardUserContactsFolderName;

			// Update when the personal folder is cached and already holds this CID; in every other
			// case, including a folder not created yet, add.
			if (ContactCache.ContactList.ContainsKey(folderName) && ContactCache.ContactList[folderName].ContainsKey(CIDProperty.DecodedValue.ToString()))
			{
				return ModifyContact(_VCard, true);
			}
			return AddContact(_VCard, true);

		}

		/// <summary>
		/// 添加或者更新名片到企业名片夹
		/// </summary>
		/// <param name="_VCard"></param>
		/// <returns></returns>
		public static int AddOrModifyEnterpriseContact(VCard _VCard)
		{
			VCardItem CIDProperty = _VCard.Properties.Find(delegate(VCardItem p) { return p.Name == "X-IS-CID"; });

			//如果cid属性为空，跳出，不添加此名片
			if (CIDProperty == null)
			{
				// A card without a CID returns 11, the same value as a successful add.
				return 10 + 1;//没找到CID属性就返回
			}


			//如果W企业名片夹包含key 则更新  否则添加




			string folderName = GlobalCache.EnterpriseCamCardUserContactsFolderName;

			// When the enterprise folder is not cached yet, the card goes straight to AddContact,
			// which creates the folder.
			if (ContactCache.ContactList.ContainsKey(folderName))
			{
				if (ContactCache.ContactList[folderName].ContainsKey(CIDProperty.DecodedValue.ToString()))
				{
					int retValue = 0;
					retValue += ModifyContact(_VCard, false) ? 1 : 0;
					return retValue;
				}
				else
				{
					int retValue = 10;
					retValue += AddContact(_VCard, false) ? 1 : 0;
					return retValue;
				}
			}
			else
			{
				int retValue = 10;
				retValue += AddContact(_VCard, false) ? 1 : 0;
				return retValue;
			}

		}
		/// <summary>
		/// 删除联系人
		/// </summary>
		/// <param name="cid"></param>
		/// <returns></returns>
		public static bool DeleteContact(string cid)
		{
			string folderName = GlobalCache.CamCardUserContactsFolderName;
			try
			{
				if (!ContactCache.ContactList.ContainsKey(folderName) || !ContactCache.ContactList[folderName].ContainsKey(cid))
				{
					return false;
				}

				// The Outlook item is deleted before the cache entry is removed, so if Delete
				// throws, the entry stays cached and the error is logged.
				ContactCache.ContactList[folderName][cid].Delete();
				ContactCache.ContactList[folderName].Remove(cid);
				return true;
			}
			catch (Exception ex)
			{
				Logger.Instance.Log(LogLevel.Error, "ContactHandle", "Delete Contact Error", ex);
				return false;
			}
		}

		/// <summary>
		/// Accepts either a plain number or a text date. It can throw when the text fallback still
		/// cannot be parsed; MapContactInfo catches this around Birthday and Anniversary.
		/// </summary>
		private static DateTime ConvertToDateTime(string data)
		{
			// Matches digits with an optional decimal part and nothing else, such as "1500000000"
			// or "12.5". Signs and spaces do not match.
			Regex regex = new Regex("^\\d+\\.?\\d*$");

			//如果data只包含数字，则认为此字符串为从1970年1月一号起经过的秒数， 否则任务是标准格式的时间
			if (regex.IsMatch(data))
			{
				float number;
				float.TryParse(data, out number);

				//这里尝试将字符串转换识别为秒数、毫秒数、微秒数等
				return TryConvert(number);
			}

			DateTime parsed;
			// When TryParse fails it leaves parsed at default(DateTime), whose year is 1, and that
			// case is detected on the next line.
			DateTime.TryParse(data, out parsed);
			if (parsed.Year == 1)
			{
				// Handles text whose year is written as "0000" by putting the current year in its
				// place. If the result still does not parse, DateTime.Parse throws to the caller.
				return DateTime.Parse(data.Replace("0000", DateTime.Now.Year.ToString()));
			}
			return parsed;
		}

		/// <summary>
		/// Reads the number as seconds since 1970-01-01. If AddSeconds throws because the result is
		/// out of range, it divides by 1000 and tries again. For example, 1500000000000
		/// (milliseconds) overflows as seconds, and 1500000000 seconds then gives a time in 2017.
		/// </summary>
		private static DateTime TryConvert(float data)
		{
			try
			{
				return new DateTime(1970, 1, 1).AddSeconds(data);
			}
			catch
			{
				return TryConvert(data / 1000f);
			}
		}



		/// <summary>
		/// 主要方法体
		/// </summary>
		/// <param name="dic"></param>
		/// <param name="newContact"></param>
		private static void MapContactInfo(Dictionary<string, List<PropertyHelp>> dic, ContactItem newContact)
		{
			// The CID is written only when the item lacks it, so on modify the stored key is left
			// as it is.
			if (newContact.UserProperties.Find("X-IS-CID") == null)
			{
				newContact.UserProperties.Add("X-IS-CID", NetOffice.OutlookApi.Enums.OlUserPropertyType.olText);
				newContact.UserProperties.Find("X-IS-CID").Value = dic["X-IS-CID"].FirstOrDefault().Value;
			}

			//W:设置为V3.0.8后，没有X-UT属性的名片也会被丢弃，此处更改为没有时间属性的名片时，不添加
			if (dic.ContainsKey(GlobalCache.ExtensionLastUpdateTimePropertyName) && dic[GlobalCache.ExtensionLastUpdateTimePropertyName].Count > 0)
			{
				if (newContact.UserProperties.Find(GlobalCache.ExtensionLastUpdateTimePropertyName) == null)
				{
					newContact.UserProperties.Add(GlobalCache.ExtensionLastUpdateTimePropertyName, NetOffice.OutlookApi.Enums.OlUserPropertyType.olText);
				}

				NetOffice.OutlookApi.UserProperty lastUpdateTimeProperty = newContact.UserProperties.Find(GlobalCache.ExtensionLastUpdateTimePropertyName);
				lastUpdateTimeProperty.Value = dic[GlobalCache.ExtensionLastUpdateTimePropertyName].FirstOrDefault().Value;
			} 

			StringBuilder bodyBuilder = new StringBuilder();

			if (dic["N"].Count != 0)
			{
				// Only the first N value is used; the card's name parts go to the first, middle
				// and last name fields.
				VCardName name = new VCardName(dic["N"].FirstOrDefault().Value.ToString());

				newContact.FirstName = name.FirstName;
				newContact.MiddleName = name.MiddleName;
				newContact.LastName = name.LastName;
			}
			if (dic["ORG"].Count != 0)
			{
				VCardOrganization organization = new VCardOrganization(dic["ORG"].FirstOrDefault().Value.ToString());

				newContact.CompanyName = organization.Company;
				newContact.Department = organization.Department;

				// The first ORG fills the company and department fields. It is then removed so
				// that only the extra organizations are written into the body.
				dic["ORG"].Remove(dic["ORG"][0]);

				MergeCompanyInBody(bodyBuilder, dic["ORG"]);
			}


			if (dic["TITLE"].Count != 0)
			{
				newContact.JobTitle = dic["TITLE"].FirstOrDefault().Value.ToString();
			}

			if (dic["EMAIL"].Count != 0)
			{
				//邮箱个数不定，于是采用以下方法添加
				newContact.Email1Address = GetEmailAddress(0, dic["EMAIL"]);
				string email2 = GetEmailAddress(1, dic["EMAIL"]);
				if (!string.IsNullOrEmpty(email2))
				{
					newContact.Email2Address = email2;
				}
				string email3 = GetEmailAddress(2, dic["EMAIL"]);
				if (!string.IsNullOrEmpty(email3))
				{
					newContact.Email3Address = email3;
				}

				// Addresses from index 3 onward go into the body, labeled by the first of WORK,
				// HOME or OTHER found in the label.
				if (dic["EMAIL"].Count > 3)
				{
					List<PropertyHelp> emailList = dic["EMAIL"];
					for (int i = 3; i < emailList.Count; i++)
					{
						if (emailList[i].Label.Contains("WORK"))
						{
							bodyBuilder.Append(string.Format("\n{0}: {1}", CultureRes.Mail_Work, emailList[i].Value));
						}
						else if (emailList[i].Label.Contains("HOME"))
						{
							bodyBuilder.Append(string.Format("\n{0}: {1}", CultureRes.Mail_Personal, emailList[i].Value));
						}
						else if (emailList[i].Label.Contains("OTHER"))
						{
							bodyBuilder.Append(string.Format("\n{0}: {1}", CultureRes.Mail_Other, emailList[i].Value));
						}
						else
						{
							//去掉前面的相同标记，IOS手机通讯录导出的VCARD中，相同类型时间类型会在label后面加上一个数字 比如name1 name2

							string[] labelParts = emailList[i].Label.Split(';');

							bodyBuilder.Append(string.Format("\n{0}{1}", labelParts[0] + ": ", emailList[i].Value));
						}
					}
				}
			}
			if (dic["BDAY"].Count != 0)
			{
				try
				{
					// Only the first BDAY is used. A value ConvertToDateTime cannot handle leaves
					// Birthday unchanged.
					newContact.Birthday = ConvertToDateTime(dic["BDAY"].FirstOrDefault().Value.ToString());
				}
				catch
				{
					//无法解析，略过此属性
				}
			}

			//地址
			bool workFlag = false;
			bool homeFlag = false;
			bool otherFlag = false;
			// Each address is checked for WORK, then HOME, then OTHER. A label containing two of
			// these goes to the first free one in that order.
			foreach (PropertyHelp property in dic["ADR"])
			{
				VCardAddress address = new VCardAddress(property.Value.ToString());

				if (property.Label.Contains("WORK") && !workFlag)
				{
					newContact.BusinessAddressCity = address.City;
					newContact.BusinessAddressCountry = address.Country;
					newContact.BusinessAddressPostalCode = address.Postcode;
					newContact.BusinessAddressState = address.State;
					// Outlook has one street field, so the street and the extended part are joined
					// with a space.
					newContact.BusinessAddressStreet = string.Format("{0} {1}", address.Street, address.Extended);

					workFlag = true;
					continue;
				}
				else if (property.Label.Contains("HOME") && !homeFlag)
				{
					newContact.HomeAddressCity = address.City;
					newContact.HomeAddressCountry = address.Country;
					newContact.HomeAddressPostalCode = address.Postcode;
					newContact.HomeAddressState = address.State;
					newContact.HomeAddressStreet = string.Format("{0} {1}", address.Street, address.Extended);

					homeFlag = true;
					continue;
				}
				else if (property.Label.Contains("OTHER") && !otherFlag)
				{
					newContact.OtherAddressCity = address.City;
					newContact.OtherAddressCountry = address.Country;
					newContact.OtherAddressPostalCode = address.Postcode;
					newContact.OtherAddressState = address.State;
					newContact.OtherAddressStreet = string.Format("{0} {1}", address.Street, address.Extended);

					otherFlag = true;
					continue;
				}

				// Reached for a second address of a kind already filled and for addresses with
				// none of the three labels; these go into the body.
				MergeAddressInBody(bodyBuilder, address);
			}

			if (dic["X-ANNIVERSARY"].Count != 0)
			{
				try
				{
					// The first anniversary fills the Anniversary field and the rest go into the
					// body. If the first value fails to parse, the whole block is skipped, extra
					// dates included.
					newContact.Anniversary = ConvertToDateTime(dic["X-ANNIVERSARY"].FirstOrDefault().Value.ToString());
					dic["X-ANNIVERSARY"].RemoveAt(0);
					MergeAnniversaryInBody(bodyBuilder, dic["X-ANNIVERSARY"]);
				}
				catch
				{
					//无法解析，略过此属性
				}
			}

			//电话
			TelHelp mobileHelper = new TelHelp();
			TelHelp homeHelper = new TelHelp();
			// Fax numbers never stay in a dedicated field: each fax kind's field is cleared if it
			// has a value, and every fax number is listed in the body.
			List<PropertyHelp> homeFaxList = new List<PropertyHelp>();
			TelHelp workHelper = new TelHelp();
			List<PropertyHelp> workFaxList = new List<PropertyHelp>();
			TelHelp otherPhoneHelper = new TelHelp();
			List<PropertyHelp> otherFaxList = new List<PropertyHelp>();
			TelHelp pagerHelper = new TelHelp();

			foreach (PropertyHelp property in dic["TEL"])
			{
				// CELL is tested first, so a label containing both CELL and HOME or WORK counts as
				// mobile.
				if (property.Label.Contains("CELL"))
				{
					mobileHelper.Count += 1;
					if (!mobileHelper.AddFunction(property))
					{
						newContact.MobileTelephoneNumber = property.Value.ToString();
					}
					continue;
				}
				else if (property.Label.Contains("HOME"))
				{
					if (property.Label.Contains("FAX"))
					{
						if (!string.IsNullOrWhiteSpace(newContact.HomeFaxNumber))
						{
							newContact.HomeFaxNumber = string.Empty;
						}
						homeFaxList.Add(property);
						continue;
					}
					homeHelper.Count += 1;
					// The second HOME number goes straight to Home2TelephoneNumber without
					// reaching AddFunction; the first and any third or later ones go through
					// AddFunction. The WORK branch below follows the same pattern with
					// Business2TelephoneNumber.
					if (homeHelper.Count == 2)
					{
						newContact.Home2TelephoneNumber = property.Value.ToString();
						continue;
					}

					if (!homeHelper.AddFunction(property))
					{
						newContact.HomeTelephoneNumber = property.Value.ToString();
					}
					continue;
				}
				else if (property.Label.Contains("WORK"))
				{
					if (property.Label.Contains("FAX"))
					{
						if (!string.IsNullOrWhiteSpace(newContact.BusinessFaxNumber))
						{
							newContact.BusinessFaxNumber = string.Empty;
						}
						workFaxList.Add(property);
						continue;
					}
					workHelper.Count += 1;
					if (workHelper.Count == 2)
					{
						newContact.Business2TelephoneNumber = property.Value.ToString();
						continue;
					}

					if (!workHelper.AddFunction(property))
					{
						newContact.BusinessTelephoneNumber = property.Value.ToString();
					}
					continue;
				}
				else if (property.Label.Contains("OTHER") && property.Label.Contains("FAX"))
				{
					if (!string.IsNullOrWhiteSpace(newContact.OtherFaxNumber))
					{
						newContact.OtherFaxNumber = string.Empty;
					}
					otherFaxList.Add(property);
					continue;
				}
				else if (property.Label.Contains("PAGER"))
				{
					pagerHelper.Count += 1;
					if (!pagerHelper.AddFunction(property))
					{
						newContact.PagerNumber = property.Value.ToString();
					}
					continue;
				}
				else if (property.Label.Contains("OTHER") && !property.Label.Contains("FAX"))
				{
					otherPhoneHelper.Count += 1;
					if (!otherPhoneHelper.AddFunction(property))
					{
						newContact.OtherTelephoneNumber = property.Value.ToString();
					}
					continue;
				}
				else
				{
					// Numbers whose label matches no known kind are held in the other-phone list;
					// they may fill OtherTelephoneNumber below, and otherwise they go into the
					// body.
					otherPhoneHelper.List.Add(property);
				}

			}

			// When no OTHER number filled the field, the first unlabeled number is used and
			// removed from the list so it is not repeated in the body.
			if (string.IsNullOrEmpty(newContact.OtherTelephoneNumber) && otherPhoneHelper.List.Count > 0)
			{
				//oter加满 后续加入明细 
				newContact.OtherTelephoneNumber = otherPhoneHelper.List[0].Value.ToString();
				otherPhoneHelper.List.Remove(otherPhoneHelper.List[0]);
			}


			// Sections are written in a fixed order: mobile, home, home fax, work, work fax,
			// other, other fax, then pager.
			MergePhoneInBody(bodyBuilder, mobileHelper.List, CultureRes.MobilePhone);
			MergePhoneInBody(bodyBuilder, homeHelper.List, CultureRes.HomePhone);
			MergePhoneInBody(bodyBuilder, homeFaxList, CultureRes.HomeFaxPhone);
			MergePhoneInBody(bodyBuilder, workHelper.List, CultureRes.WorkPhone);
			MergePhoneInBody(bodyBuilder, workFaxList, CultureRes.WorkFaxPhone);
			MergePhoneInBody(bodyBuilder, otherPhoneHelper.List, CultureRes.OtherPhone);
			MergePhoneInBody(bodyBuilder, otherFaxList, CultureRes.OtherFaxPhone);
			MergePhoneInBody(bodyBuilder, pagerHelper.List, CultureRes.PagerNumber);

			if (dic["ROLE"].Count != 0)
			{
				// The first ROLE value is stored as the contact's Categories.
				newContact.Categories = dic["ROLE"].FirstOrDefault().Value.ToString();
			}
			if (dic["AGENT"].Count != 0)
			{
				newContact.AssistantName = dic["AGENT"].FirstOrDefault().Value.ToString();
			}

			if (dic["URL"].Count != 0)
			{
				// The first URL becomes the web page and the rest are listed in the body;
				// instant-messaging entries below follow the same pattern with IMAddress.
				newContact.WebPage = dic["URL"].FirstOrDefault().Value.ToString();

				dic["URL"].RemoveAt(0);
				MergeUrlInBody(bodyBuilder, dic["URL"]);
			}

			if (dic["X-IS-IM"].Count != 0)
			{
				newContact.IMAddress = dic["X-IS-IM"].FirstOrDefault().Value.ToString();

				dic["X-IS-IM"].RemoveAt(0);

				MergeImInBody(bodyBuilder, dic["X-IS-IM"]);
			}

			if (dic["X-IS-SNS"].Count != 0)
			{
				// SNS entries have no Outlook field, so all of them go into the body.
				MergeSnsInBody(bodyBuilder, dic["X-IS-SNS"]);
			}

			if (dic["NICKNAME"].Count != 0)
			{
				newContact.NickName = dic["NICKNAME"].FirstOrDefault().Value.ToString();
			}

			if (dic["NOTE"].Count != 0)
			{
				// The note is placed after an empty line, following all the generated detail
				// lines.
				bodyBuilder.Append(string.Format("\n\n{0}", dic["NOTE"].FirstOrDefault().Value));
			}

			newContact.Body = bodyBuilder.ToString();
		}
		/// <summary>
		/// Builds a map from property name to every value the card has under that name, kept in
		/// card order. Every known name gets a list even when the card lacks it, which is why
		/// MapContactInfo can index names like "N" without checking.
		/// </summary>
		private static Dictionary<string, List<PropertyHelp>> InitializeDictionary(IEnumerable<VCardItem> properties)
		{
			Dictionary<string, List<PropertyHelp>> dic = new Dictionary<string, List<PropertyHelp>>();
			foreach (string item in TsExtensionPropertyName.StandardProperties.Items)
			{
				List<PropertyHelp> list = new List<PropertyHelp>();
				// Dictionary.Add throws ArgumentException when a name repeats across the standard
				// list, the extension list and the last-update name.
				dic.Add(item, list);
			}

			foreach (string item in TsExtensionPropertyName.ExtensionProperties.Items)
			{
				List<PropertyHelp> list = new List<PropertyHelp>();
				dic.Add(item, list);
			}

			//加入时间信息
			dic.Add(GlobalCache.ExtensionLastUpdateTimePropertyName, new List<PropertyHelp>());

			foreach (VCardItem item in properties)
			{
				// Properties whose names are not in the map are dropped, leaving only a debug
				// trace.
				if (dic.ContainsKey(item.Name))
				{
					PropertyHelp property = new PropertyHelp()
					{
						Label = item.VCardLabel,
						Value = item.DecodedValue,
					};
					dic[item.Name].Add(property);
				}
				else
				{
					System.Diagnostics.Debug.WriteLine(string.Format("名片属性Key={0}不存在，未被保存", item.Name), "Info");
					// info 属性未被保存
				}
			}
			return dic;
		}
		/// <summary>
		/// Returns the i-th value as text, or null when the list has i or fewer entries.
		/// </summary>
		private static string GetEmailAddress(int i, List<PropertyHelp> list)
		{
			if (list.Count > i)
			{
				return list[i].Value.ToString();
			}
			return null;
		}
		private static void MergePhoneInBody(StringBuilder bodyString, List<PropertyHelp> list, string phoneTitle)
		{
			if (!list.Any())
			{
				return;
			}
			foreach (PropertyHelp phone in list)
			{
				// Title and number are joined with no separator between them, one line per number.
				bodyString.Append(string.Format("\n{0}{1}", phoneTitle, phone.Value));
			}
		}
		private static void MergeCompanyInBody(StringBuilder bodyBuilder, List<PropertyHelp> list)
		{
			if (list.Count == 0)
			{
				return;
			}
			foreach (PropertyHelp property in list)
			{
				VCardOrganization organization = new VCardOrganization(property.Value.ToString());
				// Each extra organization is appended as company, department and title, with no
				// leading newline.
				bodyBuilder.Append(string.Format("{0}{1} {2}{3} {4}{5}", CultureRes.Company, organization.Company, CultureRes.Department, organization.Department, CultureRes.JobTitle, organization.Title));
			}
		}
		private static void MergeAnniversaryInBody(StringBuilder builder, List<PropertyHelp> list)
		{
			if (list.Count == 0)
			{
				return;
			}
			foreach (PropertyHelp property in list)
			{
				// A date that fails to parse throws out of this loop. Lines already appended stay
				// in the body, and the caller's catch skips the rest.
				DateTime time = ConvertToDateTime(property.Value.ToString());
				if (property.Label.Contains("WEDDING"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Anniversary_Wedding, time.ToShortDateString()));
				}
				else if (property.Label.Contains("OTHER"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Anniversary_Other, time.ToShortDateString()));
				}
				else
				{
					//前面有相同的label  现在去掉
					string[] labelParts = property.Label.Split(';');
					// Uses the first label part that does not contain X-EDIT. If every part
					// contains it, label is null and string.Format writes it as empty text.
					string label = labelParts.FirstOrDefault(s => !s.Contains("X-EDIT"));
					builder.Append(string.Format("\n{0}: {1}", label, time.ToShortDateString()));
				}
			}
		}
		private static void MergeUrlInBody(StringBuilder builder, List<PropertyHelp> list)
		{
			if (list.Count == 0)
			{
				return;
			}
			foreach (PropertyHelp property in list)
			{
				if (property.Label.Contains("WORK"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Url_Company, property.Value));
				}
				else if (property.Label.Contains("BLOG"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Url_Blog, property.Value));
				}
				else if (property.Label.Contains("PROFILE"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Url_Profile, property.Value));
				}
				else if (property.Label.Contains("HOME") && !property.Label.Contains("HOMEPAGE"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Url_Home, property.Value));
				}
				else if (property.Label.Contains("HOMEPAGE"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Url_Personal, property.Value));
				}
				else if (property.Label.Contains("FTP"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Url_Ftp, property.Value));
				}
				else if (property.Label.Contains("OTHER"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Url_Other, property.Value));
				}
				else
				{
					//如果label有相同的  比如uls, url1
					string[] labelParts = property.Label.Split(';');
					string label = labelParts.FirstOrDefault(s => !s.Contains("X-EDIT"));

					builder.Append(string.Format("\n{0}：{1}", label, property.Value));
				}
			}
		}
		private static void MergeImInBody(StringBuilder builder, List<PropertyHelp> list)
		{
			if (list.Count == 0)
			{
				return;
			}
			foreach (PropertyHelp property in list)
			{
				// Labels are tested in a fixed order and the first match decides the caption.
				// Unmatched labels fall back to the first label part without X-EDIT.
				if (property.Label.Contains("GTALK"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Im_GoogleTalk, property.Value));
				}
				else if (property.Label.Contains("AIM"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Im_AIM, property.Value));

				}
				else if (property.Label.Contains("MSN"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Im_MSN, property.Value));
				}
				else if (property.Label.Contains("YAHOO"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Im_Yahoo, property.Value));
				}
				else if (property.Label.Contains("SKYPE"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Im_Skype, property.Value));
				}
				else if (property.Label.Contains("QQ"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Im_QQ, property.Value));
				}
				else if (property.Label.Contains("ICQ"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Im_ICQ, property.Value));
				}
				else if (property.Label.Contains("JABBER"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Im_Jabber, property.Value));
				}
				else if (property.Label.Contains("OTHER"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Im_Other, property.Value));
				}
				else
				{
					//如果label有相同的  比如uls, url1
					string[] labelParts = property.Label.Split(';');
					string label = labelParts.FirstOrDefault(s => !s.Contains("X-EDIT"));

					builder.Append(string.Format("\n{0}：{1}", label, property.Value));
				}
			}
		}
		private static void MergeSnsInBody(StringBuilder builder, List<PropertyHelp> list)
		{
			if (list.Count == 0)
			{
				return;
			}
			foreach (PropertyHelp property in list)
			{
				// SNS labels use the same first-match order, with OTHER and then the raw label
				// part as the last choices.
				if (property.Label.Contains("WECHAT"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Sns_WeChat, property.Value));

				}
				else if (property.Label.Contains("WEIBO"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Sns_XinLang, property.Value));
				}
				else if (property.Label.Contains("RENREN"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Sns_RenRen, property.Value));
				}
				else if (property.Label.Contains("FACEBOOK"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Sns_Facebook, property.Value));
				}
				else if (property.Label.Contains("TWITTER"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Sns_Twitter, property.Value));
				}
				else if (property.Label.Contains("LINKEDIN"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Sns_LinkedIn, property.Value));
				}
				else if (property.Label.Contains("WHATSAPP"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Sns_WhatsApp, property.Value));
				}
				else if (property.Label.Contains("OTHER"))
				{
					builder.Append(string.Format("\n{0}: {1}", CultureRes.Sns_OtherSns, property.Value));
				}
				else
				{
					//如果label有相同的  比如sns, sns1
					string[] labelParts = property.Label.Split(';');
					string label = labelParts.FirstOrDefault(s => !s.Contains("X-EDIT"));

					builder.Append(string.Format("\n{0}：{1}", label, property.Value));
				}
			}
		}
		private static void MergeAddressInBody(StringBuilder bodyBuilder, VCardAddress address)
		{
			// Writes one body line with every address part captioned; the street and extended
			// parts are joined with no space between them.
			bodyBuilder.Append(string.Format("\n{0}: {1} {2}: {3} {4}: {5} {6}: {7} {8}: {9}{10}", CultureRes.Address_City, address.City, CultureRes.Address_Country, address.Country, CultureRes.Address_PostCode, address.Postcode, CultureRes.Address_State, address.State, CultureRes.Address_Street, address.Street, address.Extended));
		}

		private static void GetPhone(List<PropertyHelp> list)
		{
		}
	}
}
