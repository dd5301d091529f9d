/*
 * Tracks the player's purchased add-on services and answers questions about them. Each stored
 * AddedServiceData is joined with its row in constant table 89, looked up by the service ID.
 * Expiry and day counts come from the service's Unix purchase and expire stamps, measured against
 * ServerTime.Date. GetPurchaseDays feeds both GetResDays and GetRetrieveData, and GetRetrieveData
 * writes claimed-day bits back into the service's Retrieve mask. SetData must run before
 * AddService, GetServiceByType or Count, because the list is only assigned there.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol.Common;
using Galnevia.Common;

public class AddedServicesHandler
{
        private const int ServiceShopTableId = 89;

        /// <summary>
        /// SetData stores the caller's list itself, not a copy, so AddService also grows that
        /// caller's list.
        /// </summary>
        private List<AddedServiceData> addedServices;

        public void SetData(List<AddedServiceData> listData)
        {
                this.addedServices = listData;
        }

        public void AddService(AddedServiceData data)
        {
                // Null entries are dropped silently, so the list never holds null and the scan
                // below needs no null check.
                if (data != null)
                {
                        this.addedServices.Add(data);
                }
        }

        public AddedServiceData GetServiceByType(int iType)
        {
                // Linear scan that returns the first stored service whose table row has the
                // requested type and which is not expired. Services with no row are skipped, and
                // null comes back when nothing matches.
                foreach (AddedServiceData service in this.addedServices)
                {
                        SERVICESHOP row = Galnevia.Common.ConstDataReader.Instance.GetRow<SERVICESHOP>(ServiceShopTableId, (int)service.ID);
                        if (row != null && row.n_SERVICE_TYPE == iType && !this.IsExpire(service))
                        {
                                return service;
                        }
                }
                return null;
        }

        public int GetDiamondNumbyType(int iType)
        {
                // The row is found by its n_SERVICE_TYPE column rather than by ID, so no owned
                // service is needed. When no row has that type, the fallback is 1.
                DataRow row = Galnevia.Common.ConstDataReader.Instance.GetRow(ServiceShopTableId, "n_SERVICE_TYPE", iType);
                if (row != null)
                {
                        return row.Field<int>("n_VALUE_1");
                }
                return 1;
        }

        public int Count
        {
                get
                {
                        return this.addedServices.Count;
                }
        }

        public int GetDiamondNum(AddedServiceData d)
        {
                // Same n_VALUE_1 read as GetDiamondNumbyType, but keyed by the service's own ID,
                // and also defaulting to 1.
                SERVICESHOP row = Galnevia.Common.ConstDataReader.Instance.GetRow<SERVICESHOP>(ServiceShopTableId, (int)d.ID);
                if (row != null)
                {
                        int result = row.Field<int>("n_VALUE_1");
                        return result;
                }
                return 1;
        }

        public bool IsExpire(AddedServiceData d)
        {
                if (d == null)
                {
                        return true;
                }
                DateTime expireTime = ServerTime.UnixTimeStampToDateTime(d.ExpireTime);
                // Only a strictly later time counts as expired, so a service is still live at the
                // exact expire instant. A null service counts as expired.
                return ServerTime.Date > expireTime;
        }

        public int GetPurchaseDays(AddedServiceData d)
        {
                if (d == null)
                {
                        return -1;
                }
                // Expired services report -1 like null ones, and GetRetrieveData treats -1 as
                // nothing to show.
                if (this.IsExpire(d))
                {
                        return -1;
                }
                DateTime purchaseTime = ServerTime.UnixTimeStampToDateTime(d.PurchaseTime);
                // Truncating to midnight counts calendar days since the purchase day. For a
                // purchase at 15:00, with ServerTime.Date 2 days 10 hours past that midnight, the
                // result is 2; the purchase day itself gives 0.
                DateTime purchaseDay = new DateTime(purchaseTime.Year, purchaseTime.Month, purchaseTime.Day, 0, 0, 0, DateTimeKind.Utc);
                int days = (ServerTime.Date - purchaseDay).Days;
                return days;
        }

        public int GetServiceDays(AddedServiceData d)
        {
                SERVICESHOP row = Galnevia.Common.ConstDataReader.Instance.GetRow<SERVICESHOP>(ServiceShopTableId, (int)d.ID);
                if (row != null)
                {
                        int serviceHours = row.Field<int>("n_SERVICE_HOUR");
                        // Integer division drops partial days: 720 hours gives 30 and 36 hours
                        // gives 1. 30 is also the fallback when the ID has no row.
                        return serviceHours / 24;
                }
                return 30;
        }

        public int GetResDays(AddedServiceData d)
        {
                if (d == null)
                {
                        return 0;
                }
                int serviceDays = this.GetServiceDays(d);
                int purchaseDays = this.GetPurchaseDays(d);
                // Today counts as used, so a 30-day service bought 2 days ago leaves 30 - 3 = 27.
                // An expired service yields purchase days of -1, so the result becomes the full
                // service length.
                return serviceDays - (purchaseDays + 1);
        }

        public List<KeyValuePair<int, int>> GetRetrieveData(AddedServiceData d, ref int iOutFreeDiamondNum)
        {
                // A null or expired service returns null before iOutFreeDiamondNum is assigned, so
                // the caller's value is left as it was.
                int purchaseDays = this.GetPurchaseDays(d);
                if (purchaseDays < 0)
                {
                        return null;
                }
                int serviceDays = this.GetServiceDays(d);
                iOutFreeDiamondNum = 0;
                // Only the 7-day week that contains today is listed. With purchaseDays 9 the loop
                // covers days 7 to 13, and days at or past the service length are left out.
                int week = purchaseDays / 7;
                List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
                for (int i = week * 7; i < (week + 1) * 7; i++)
                {
                        if (i < serviceDays)
                        {
                                // Bit i of Retrieve records whether day i's reward has been
                                // claimed.
                                int dayBit = 1 << i;
                                if (i == purchaseDays)
                                {
                                        // Claiming happens here as a side effect. The first call
                                        // on a given day sets the bit and reports the diamond
                                        // count; later calls that day report 0 but still mark the
                                        // day with 1.
                                        if ((dayBit & d.Retrieve) == 0)
                                        {
                                                d.Retrieve |= dayBit;
                                                iOutFreeDiamondNum = this.GetDiamondNum(d);
                                        }
                                        list.Add(new KeyValuePair<int, int>(i, 1));
                                }
                                else if (i < purchaseDays)
                                {
                                        if ((dayBit & d.Retrieve) == 0)
                                        {
                                                // Past days get -1 when unclaimed and 1 when
                                                // claimed; later days in the week get 0.
                                                list.Add(new KeyValuePair<int, int>(i, -1));
                                        }
                                        else
                                        {
                                                list.Add(new KeyValuePair<int, int>(i, 1));
                                        }
                                }
                                else
                                {
                                        list.Add(new KeyValuePair<int, int>(i, 0));
                                }
                        }
                }
                return list;
        }
}
