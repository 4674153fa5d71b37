/*
 * Stores and reads shop orders, their product lines and the custom-field items attached to each
 * line, using OleDb. Each method opens its own connection from
 * ConnectionString.GetConnectionString(), runs one statement or a short fixed sequence, and closes
 * it. AddOrder takes the next OrderID, builds the order number with GetOrderNo from a rule held by
 * ConfigDB, and inserts the order. When orderType is 1 it copies each shopping-cart row through
 * AddOrderProduct, which adds one item row per listed field item through AddOrderProductItem, and
 * then clears the cart. Methods that return an OleDbDataReader pass ownership of the open
 * connection to the caller, who must close the reader.
 */
using System;
using System.Web;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace quatetra
{
	/// <summary>
	/// OrderDB 的摘要说明。
	/// </summary>
	public class OrderDB
	{
		/// <summary>
		/// One static lock shared by all instances of this class. AddOrder, AddOrderProduct and
		/// AddOrderProductItem hold it while they read Max(ID)+1 and insert with that ID, so two
		/// threads in this process cannot pick the same key. The lock is a .NET monitor, so it does
		/// not coordinate with other processes writing to the same tables.
		/// </summary>
		private static readonly object orderIdLock=new object();

		public OrderDB()
		{
		}

		/// <summary>
		/// Inserts one OrderProduct row with the confirmed, payed, shipped and finished flags all
		/// set to 0. It returns the number of rows inserted, or -1 if opening the connection or
		/// executing the insert throws.
		/// </summary>
		public int AddItemToOrder(int orderID,int productID,int quantity,decimal unitPrice,decimal subPrice,string remark)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("INSERT INTO OrderProduct (OrderID,ProductID,Quantity,UnitPrice,SubPrice,Remark,IsConfirmed,IsPayed,IsShipped,IsFinished) VALUES (" + orderID + "," + productID + "," + quantity + "," + unitPrice + "," + subPrice + ",?,0,0,0,0)",myConnection);
			// OleDb binds parameters by position, so this value fills the single ? in the
			// statement and the name is ignored.
			myCommand.Parameters.AddWithValue("@Remark",remark);
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// Returns every order, lowest OrderID first. CommandBehavior.CloseConnection ties the
		/// connection's lifetime to the reader, so the connection closes only when the caller
		/// closes the reader.
		/// </summary>
		public OleDbDataReader GetOrders()
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM Orders ORDER BY OrderID",myConnection);
			myConnection.Open();
			return(myCommand.ExecuteReader(CommandBehavior.CloseConnection));
		}
		/// <summary>
		/// Reads the LastModify column, which UpdateOrderManager and the short UpdateOrder overload
		/// write. If no row matches, ExecuteScalar returns null and ToString throws. A NULL column
		/// gives an empty string that int.Parse rejects. Both failures are caught, so the caller
		/// gets 0.
		/// </summary>
		public int GetOrderManagerMemberID(int orderID)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT LastModify FROM Orders WHERE OrderID = " + orderID,myConnection);
			int memberID=0;
			try
			{
				myConnection.Open();
				memberID=int.Parse(myCommand.ExecuteScalar().ToString());
			}
			catch
			{
			}
			finally
			{
				myConnection.Close();
			}
			return memberID;
		}

		/// <summary>
		/// 获取订单详细信息
		/// </summary>
		/// <param name="orderID"></param>
		/// <returns></returns>
		public OrderDetails GetOrderDetails(int orderID)
		{
			// Loads one order into an OrderDetails object. If no row matches, it returns a new
			// OrderDetails with none of its fields set, so callers cannot tell a missing order
			// from an empty one by the return value alone.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// The getters below read by ordinal, so the column order in this SELECT must stay in
			// step with the indexes 0 to 33 used for each field.
			OleDbCommand myCommand=new OleDbCommand("SELECT OrderID,MemberID,OrderTime,ShipTime,BuyerName,BuyerPhone,BuyerEmail,BuyerAddress,BuyerPostalcode,ReceiverName,ReceiverPhone,ReceiverEmail,ReceiverAddress,ReceiverPostalcode,Remark,TotalPrice,ProductPrice,CustomItemPrice,Discount,ShipPrice,AdvancePayment,PaymentType,ShippingType,Score,Weight,Quantity,NeedInvoice,InvoiceHead,IsCancelled,IsConfirmed,PayStatus,ShippingStatus,IsFinished,OrderNo FROM Orders WHERE	OrderID = " + orderID,myConnection);
			myConnection.Open();
			OleDbDataReader myReader=myCommand.ExecuteReader();
			OrderDetails od=new OrderDetails();
			if(myReader.HasRows)
			{
				myReader.Read();
				od.OrderID=orderID;
				// The typed getters (GetInt32, GetString, GetDateTime, GetDecimal) throw on a
				// database NULL, so every column read this way must hold a value for the order to
				// load. Nothing here catches that exception.
				od.MemberID=myReader.GetInt32(1);
				od.OrderTime=myReader.GetDateTime(2);
				od.ShipTime=myReader.GetDateTime(3);
				od.BuyerName=myReader.GetString(4);
				od.BuyerPhone=myReader.GetString(5);
				od.BuyerEmail=myReader.GetString(6);
				od.BuyerAddress=myReader.GetString(7);
				od.BuyerPostalcode=myReader.GetString(8);
				od.ReceiverName=myReader.GetString(9);
				od.ReceiverPhone=myReader.GetString(10);
				od.ReceiverEmail=myReader.GetString(11);
				od.ReceiverAddress=myReader.GetString(12);
				od.ReceiverPostalcode=myReader.GetString(13);
				od.Remark=myReader.GetString(14);
				od.TotalPrice=myReader.GetDecimal(15);
				od.ProductPrice=myReader.GetDecimal(16);
				od.CustomItemPrice=myReader.GetDecimal(17);
				// Discount is read as text, matching the string discount that AddOrder stores
				// through its parameter.
				od.Discount=myReader.GetString(18);
				od.ShipPrice=myReader.GetDecimal(19);
				od.AdvancePayment=myReader.GetDecimal(20);
				od.PaymentType=myReader.GetInt32(21);
				od.ShippingType=myReader.GetInt32(22);
				od.Score=myReader.GetInt32(23);
				od.Weight=myReader.GetDecimal(24);
				od.Quantity=myReader.GetInt32(25);
				// Flag columns go through their text form, so only a value that prints exactly as
				// "1" becomes true and anything else becomes false.
				od.NeedInvoice=(myReader.GetValue(26).ToString()=="1"?true:false);
				od.InvoiceHead=myReader.GetString(27);
				od.IsCancelled=(myReader.GetValue(28).ToString()=="1"?true:false);
				od.IsConfirmed=(myReader.GetValue(29).ToString()=="1"?true:false);
				od.PayStatus=myReader.GetInt32(30);
				od.ShippingStatus=myReader.GetInt32(31);
				od.IsFinished=(myReader.GetValue(32).ToString()=="1"?true:false); 
				od.OrderNo=myReader.GetString(33);
			}
			// Closing the connection also ends the reader, which this method never closes
			// directly.
			myConnection.Close();
			return od;
		}

		/// <summary>
		/// 添加订单
		/// </summary>
		/// <param name="memberID"></param>
		/// <param name="orderTime"></param>
		/// <param name="shipTime"></param>
		/// <param name="buyerName"></param>
		/// <param name="buyerPhone"></param>
		/// <param name="buyerEmail"></param>
		/// <param name="buyerAddress"></param>
		/// <param name="buyerPostalcode"></param>
		/// <param name="receiverName"></param>
		/// <param name="receiverPhone"></param>
		/// <param name="receiverEmail"></param>
		/// <param name="receiverAddress"></param>
		/// <param name="receiverPostalcode"></param>
		/// <param name="remark"></param>
		/// <param name="totalPrice"></param>
		/// <param name="productPrice"></param>
		/// <param name="customItemPrice"></param>
		/// <param name="discount"></param>
		/// <param name="shipPrice"></param>
		/// <param name="advancePayment"></param>
		/// <param name="paymentType"></param>
		/// <param name="shippingType"></param>
		/// <param name="score"></param>
		/// <param name="weight"></param>
		/// <param name="quantity"></param>
		/// <param name="needInvoice"></param>
		/// <param name="invoiceHead"></param>
		/// <param name="isCancelled"></param>
		/// <param name="isConfirmed"></param>
		/// <param name="payStatus"></param>
		/// <param name="shippingStatus"></param>
		/// <param name="isFinished"></param>
		/// <param name="orderType"></param>
		public int AddOrder(int memberID,string cartID,DateTime orderTime,DateTime shipTime,string buyerName,string buyerPhone,string buyerEmail,string buyerAddress,string buyerPostalcode,string receiverName,string receiverPhone,string receiverEmail,string receiverAddress,string receiverPostalcode,string remark,decimal totalPrice,decimal productPrice,decimal customItemPrice,string discount,decimal shipPrice,decimal advancePayment,int paymentType,int shippingType,int score,decimal weight,int quantity,bool needInvoice,string invoiceHead,bool isCancelled,bool isConfirmed,int payStatus,int shippingStatus,bool isFinished,int orderType,string areaCode)
		{
			// The connection is opened before the lock and stays open through the cart copy below.
			// It is closed only at the end, after the cart has been cleared.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			int orderID;
			// The lock covers reading the maximum, building the number and inserting the row, so
			// the ID chosen is the one inserted before any other thread in this process can read
			// the maximum.
			lock(orderIdLock)
			{
			// With an empty table, Max gives NULL and NULL + 1 stays NULL. The scalar's text is
			// then empty, and the next line turns that into 1. When the highest existing ID is 41,
			// the text is "42".
			OleDbCommand myCommand=new OleDbCommand("SELECT Max(OrderID) + 1 FROM Orders",myConnection);
			string temp=myCommand.ExecuteScalar().ToString();
			orderID=int.Parse(temp==""?"1":temp);

			ConfigDB cfg=new ConfigDB();
			// Order-number rule 1 from ConfigDB supplies the template, date format and digit width
			// that GetOrderNo parses.
			string numberRule=cfg.GetOrderNumberRule(1);
			// The number is stamped with the current clock time, not with the orderTime argument,
			// so the two can differ.
			string orderNo=GetOrderNo(numberRule,orderID.ToString(),DateTime.Now,areaCode);
		
			// Text fields are quoted with single quotes doubled, dates are quoted in their default
			// text form, and booleans become 1 or 0. LastModify starts at 0. Discount alone binds
			// through the ? placeholder.
			OleDbCommand addOrderCmd=new OleDbCommand("INSERT INTO Orders (OrderID,MemberID,OrderTime,ShipTime,BuyerName,BuyerPhone,BuyerEmail,BuyerAddress,BuyerPostalcode,ReceiverName,ReceiverPhone,ReceiverEmail,ReceiverAddress,ReceiverPostalcode,Remark,TotalPrice,ProductPrice,CustomItemPrice,Discount,ShipPrice,AdvancePayment,PaymentType,ShippingType,Score,Weight,Quantity,NeedInvoice,InvoiceHead,IsCancelled,IsConfirmed,PayStatus,ShippingStatus,IsFinished,LastModify,OrderNo) VALUES (" + orderID + "," + memberID + ",'" + orderTime + "','" + shipTime + "','" + buyerName.Replace("'","''") + "','" + buyerPhone.Replace("'","''") + "','" + buyerEmail.Replace("'","''") + "','" + buyerAddress.Replace("'","''") + "','" + buyerPostalcode.Replace("'","''") + "','" + receiverName.Replace("'","''") + "','" + receiverPhone.Replace("'","''") + "','" + receiverEmail.Replace("'","''") + "','" + receiverAddress.Replace("'","''") + "','" + receiverPostalcode.Replace("'","''") + "','" + remark.Replace("'","''") + "'," + totalPrice + "," + productPrice + "," + customItemPrice + ",?," + shipPrice + "," + advancePayment + "," + paymentType + "," + shippingType + "," + score + "," + weight + "," + quantity + "," + (needInvoice?"1":"0") + ",'" + invoiceHead.Replace("'","''") + "'," + (isCancelled?"1":"0") + "," + (isConfirmed?"1":"0") + "," + payStatus + "," + shippingStatus + "," + (isFinished?"1":"0") + ",0,'" + orderNo.Replace("'","''") + "')",myConnection);
			// A null discount is stored as an empty string.
			addOrderCmd.Parameters.AddWithValue("@Discount",discount ?? "");
			addOrderCmd.ExecuteNonQuery();
			}

			// Only orderType 1 turns the cart into order lines. Any other value creates the order
			// header alone and leaves the cart untouched.
			if(orderType==1)
			{
				ShoppingCartDB cartDB=new ShoppingCartDB();
				// Cart columns by ordinal feed AddOrderProduct: 0 is the product ID, 26 the items
				// string, 25 the quantity, 8 the unit price and 1 the product name. Column 24
				// equal to "1" sets isDiscount. The subtotal is unit price times quantity, for
				// example 12.50 × 3 = 37.50. The items price comes from cartDB.GetRecordItemPrice
				// for the same items string.
				OleDbDataReader shoppingCart=cartDB.GetItems(cartID);
				while(shoppingCart.Read())
				{
					AddOrderProduct(orderID,shoppingCart.GetInt32(0),shoppingCart.GetString(26),shoppingCart.GetInt32(25),shoppingCart.GetDecimal(8),shoppingCart.GetDecimal(8)*shoppingCart.GetInt32(25),cartDB.GetRecordItemPrice(shoppingCart.GetString(26)),"",false,false,false,false,(shoppingCart.GetValue(24).ToString()=="1"?true:false),shoppingCart.GetString(1));
				}
				// The reader is closed before ClearCart runs, and the cart is emptied only after
				// every row has been copied into the order.
				shoppingCart.Close();
				cartDB.ClearCart(cartID);
			}
			myConnection.Close();

			// Returns the new OrderID, not a row count. An exception in the insert or the cart
			// copy escapes without being caught.
			return orderID;
		}

		/// <summary>
		/// 获取订单号
		/// </summary>
		/// <param name="orderID"></param>
		/// <returns></returns>
		public string GetOrderNo(int orderID)
		{
			// Returns the stored OrderNo for an order. If no row matches, ExecuteScalar returns
			// null and ToString throws. Nothing here catches that, and the connection is then not
			// closed by this method.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT OrderNo FROM Orders WHERE OrderID = " + orderID,myConnection);
			myConnection.Open();
			string orderNo=myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			return orderNo;
		}

		/// <summary>
		/// 获取订单号（可由系统配置生成）
		/// </summary>
		/// <param name="orderID"></param>
		/// <returns></returns>
		public string GetOrderNo(string numberRule,string orderID,DateTime orderTime,string areaCode)
		{
			// The rule has the form template|dateFormat|digitWidth, as the trailing example shows.
			// The template may contain {Area}, {Time} and {Number} in either capitalised or
			// lower-case spelling.
			string rule=numberRule;//"{Time}-{number}|yyyyMMdd|4";
			string[] ruleArr=rule.Split('|');
			// Defaults, used when the rule lacks a part: the width is the ID's own length (so no
			// padding or trimming) and the date format is "yymmdd".
			int numberLength=orderID.Length;
			string timeStr="yymmdd";
			string orderTimeStr=orderTime.ToShortDateString();
			string idStr="";
			try
			{
				// The width is parsed before the format is read. If part [2] is missing or not a
				// number, the exception skips the next line, so the default date format stays even
				// when part [1] exists.
				numberLength=int.Parse(ruleArr[2].Trim());
				timeStr=ruleArr[1].Trim();
			}
			catch
			{
			}
			// An ID longer than the width keeps its rightmost digits. With width 4, "123456"
			// becomes "3456". A width of 0 leaves an empty number part.
			if(orderID.Length>numberLength)
				idStr=orderID.Remove(0,orderID.Length-numberLength);
			else
			{
				// A shorter ID is left-padded with zeros. With width 4, "42" becomes "0042".
				for(int i=0;i<numberLength-orderID.Length;i++)
					idStr+="0";
				idStr+=orderID;
			}

			try
			{
				// The short-date text set earlier survives only if this format string throws when
				// applied.
				orderTimeStr=orderTime.ToString(timeStr);
			}
			catch
			{}
			// Only the exact spellings listed are replaced, so a mixed form such as {NUMBER} stays
			// in the output. For example, the template "{Area}{Number}" with area "SH", width 4
			// and ID 42 gives "SH0042". A rule with no '|' is used whole as the template.
			return ruleArr[0].Replace("{Area}",areaCode).Replace("{Time}",orderTimeStr).Replace("{Number}",idStr).Replace("{area}",areaCode).Replace("{time}",orderTimeStr).Replace("{number}",idStr);
		}		

		/// <summary>
		/// 添加订单产品
		/// </summary>
		/// <param name="orderID"></param>
		/// <param name="productID"></param>
		/// <param name="items"></param>
		/// <param name="quantity"></param>
		/// <param name="unitPrice"></param>
		/// <param name="subPrice"></param>
		/// <param name="itemsPrice"></param>
		/// <param name="remark"></param>
		/// <param name="isConfirmed"></param>
		/// <param name="isPayed"></param>
		/// <param name="isShipped"></param>
		/// <param name="isFinished"></param>
		/// <param name="isDiscount"></param>
		/// <returns></returns>
		public int AddOrderProduct(int orderID,int productID,string items,int quantity,decimal unitPrice,decimal subPrice,decimal itemsPrice,string remark,bool isConfirmed,bool isPayed,bool isShipped,bool isFinished,bool isDiscount,string productName)
		{
			// Adds one order line and returns its new OrderProductID. It uses the same
			// lock-protected Max+1 pattern as AddOrder, and the connection opened here stays open
			// until the item rows have been written.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			int orderProductID;
			lock(orderIdLock)
			{
			OleDbCommand myCommand=new OleDbCommand("SELECT Max(OrderProductID) + 1 FROM OrderProduct",myConnection);
			string temp=myCommand.ExecuteScalar().ToString();
			// An empty OrderProduct table yields NULL, whose empty text maps to ID 1.
			orderProductID=int.Parse(temp==""?"1":temp.ToString());

			// All text values here, including items, remark and productName, are embedded with
			// quotes doubled. Flags are written as 1 or 0.
			OleDbCommand addOrderProductCmd=new OleDbCommand("INSERT INTO OrderProduct (OrderProductID,OrderID,ProductID,Items,Quantity,UnitPrice,SubPrice,ItemsPrice,Remark,IsConfirmed,IsPayed,IsShipped,IsFinished,IsDiscount,ProductName) VALUES (" + orderProductID + "," + orderID + "," + productID + ",'" + items.Replace("'","''") + "'," + quantity + "," + unitPrice + "," + subPrice + "," + itemsPrice + ",'" + remark.Replace("'","''") + "'," + (isConfirmed?"1":"0") + "," + (isPayed?"1":"0") + "," + (isShipped?"1":"0") + "," + (isFinished?"1":"0") + "," + (isDiscount?"1":"0") + ",'"+ productName.Replace("'","''") + "')",myConnection);
			addOrderProductCmd.ExecuteNonQuery();
			}
			//文本定制商品价格
			if(items.Length>0)
			{
				ProductDB db=new ProductDB();
				foreach(string fieldItemID in items.Split(','))
				{
					int iFieldItemID=int.Parse(fieldItemID);
					CustomFieldItemDetails fi=db.GetCustomFieldItemDetails(iFieldItemID);
					AddOrderProductItem(orderProductID,1,iFieldItemID,fi.ItemName,fi.Price,DateTime.Now);
				}
			}



			myConnection.Close();
			return orderProductID;
		}

		/// <summary>
		/// 添加订单产品组件
		/// </summary>
		/// <param name="orderProductID"></param>
		/// <param name="quantity"></param>
		/// <param name="fieldItemID"></param>
		/// <param name="fieldItemName"></param>
		/// <param name="itemPrice"></param>
		/// <param name="addTime"></param>
		/// <returns></returns>
		public int AddOrderProductItem(int orderProductID,int quantity,int fieldItemID,string fieldItemName,decimal itemPrice,DateTime addTime)
		{
			// Adds one custom-item row under an order line and returns its new OrderProductItemID.
			// The ID comes from the shared lock and Max+1 in the same way as in the methods above.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			int orderProductItemID;
			lock(orderIdLock)
			{
			OleDbCommand myCommand=new OleDbCommand("SELECT Max(OrderProductItemID) + 1 FROM OrderProductItem",myConnection);
			string temp=myCommand.ExecuteScalar().ToString();
			orderProductItemID=int.Parse(temp==""?"1":temp.ToString());

			// addTime is embedded as quoted text in its default string form. Only the item name
			// binds through the ? placeholder, with null stored as an empty string.
			OleDbCommand addOrderProductItemCmd=new OleDbCommand("INSERT INTO OrderProductItem (OrderProductItemID,OrderProductID,Quantity,FieldItemID,FieldItemName,ItemPrice,AddTime) VALUES (" + orderProductItemID + "," + orderProductID + "," + quantity + "," + fieldItemID + ",?," + itemPrice + ",'" + addTime + "')",myConnection);
			addOrderProductItemCmd.Parameters.AddWithValue("@FieldItemName",fieldItemName ?? "");
			addOrderProductItemCmd.ExecuteNonQuery();
			}
			myConnection.Close();
			return orderProductItemID;
		}

		/// <summary>
		/// 更新订单
		/// </summary>
		/// <param name="orderID"></param>
		/// <param name="memberID"></param>
		/// <param name="orderTime"></param>
		/// <param name="shipTime"></param>
		/// <param name="buyerName"></param>
		/// <param name="buyerPhone"></param>
		/// <param name="buyerEmail"></param>
		/// <param name="buyerAddress"></param>
		/// <param name="buyerPostalcode"></param>
		/// <param name="receiverName"></param>
		/// <param name="receiverPhone"></param>
		/// <param name="receiverEmail"></param>
		/// <param name="receiverAddress"></param>
		/// <param name="receiverPostalcode"></param>
		/// <param name="remark"></param>
		/// <param name="totalPrice"></param>
		/// <param name="productPrice"></param>
		/// <param name="shipPrice"></param>
		/// <param name="advancePayment"></param>
		/// <param name="paymentType"></param>
		/// <param name="shippingType"></param>
		/// <param name="score"></param>
		/// <param name="weight"></param>
		/// <param name="quantity"></param>
		/// <param name="needInvoice"></param>
		/// <param name="invoiceHead"></param>
		/// <param name="isCancelled"></param>
		/// <param name="isConfirmed"></param>
		/// <param name="payStatus"></param>
		/// <param name="shippingStatus"></param>
		/// <param name="isFinished"></param>
		public int UpdateOrder(int orderID,int memberID,DateTime orderTime,DateTime shipTime,string buyerName,string buyerPhone,string buyerEmail,string buyerAddress,string buyerPostalcode,string receiverName,string receiverPhone,string receiverEmail,string receiverAddress,string receiverPostalcode,string remark,decimal totalPrice,decimal productPrice,decimal shipPrice,decimal advancePayment,int paymentType,int shippingType,int score,decimal weight,int quantity,bool needInvoice,string invoiceHead,bool isCancelled,bool isConfirmed,int payStatus,int shippingStatus,bool isFinished)
		{
			// Overwrites every listed column of one order. CustomItemPrice, Discount, OrderNo,
			// LastModify and ManageHistory are not part of this statement and keep their values.
			// It returns the rows affected, so 0 means no order has that ID, and -1 means an
			// exception was caught.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("UPDATE Orders SET	" + 
				"MemberID = " + memberID + "," +
				"OrderTime = '" + orderTime + "'," +
				"ShipTime = '" + shipTime + "'," +
				"BuyerName = '" + buyerName.Replace("'","''") + "'," +
				"BuyerPhone = '" + buyerPhone.Replace("'","''") + "'," +
				"BuyerEmail = '" + buyerEmail.Replace("'","''") + "'," +
				"BuyerAddress = '" + buyerAddress.Replace("'","''") + "'," +
				"BuyerPostalcode = '" + buyerPostalcode.Replace("'","''") + "'," +
				"ReceiverName = '" + receiverName.Replace("'","''") + "'," +
				"ReceiverPhone = '" + receiverPhone.Replace("'","''") + "'," +
				"ReceiverEmail = '" + receiverEmail.Replace("'","''") + "'," +
				"ReceiverAddress = '" + receiverAddress.Replace("'","''") + "'," +
				"ReceiverPostalcode = '" + receiverPostalcode.Replace("'","''") + "'," +
				"Remark = '" + remark.Replace("'","''") + "'," +
				"TotalPrice = " + totalPrice + "," +
				"ProductPrice = " + productPrice + "," +
				"ShipPrice = " + shipPrice + "," +
				"AdvancePayment = " + advancePayment + "," +
				"PaymentType = " + paymentType + "," +
				"ShippingType = " + shippingType + "," +
				"Score = " + score + "," +
				"Weight = " + weight + "," +
				"Quantity = " + quantity + "," +
				"NeedInvoice = " + (needInvoice?"1":"0") + "," +
				"InvoiceHead = '" + invoiceHead.Replace("'","''") + "'," +
				"IsCancelled = " + (isCancelled?"1":"0") + "," +
				"IsConfirmed = " + (isConfirmed?"1":"0") + "," +
				"PayStatus = " + payStatus + "," +
				"ShippingStatus = " + shippingStatus + "," +
				"IsFinished = " + (isFinished?"1":"0") + 
				" WHERE OrderID = " + orderID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// 删除订单
		/// </summary>
		/// <param name="orderID"></param>
		public int DeleteOrder(int orderID)
		{
			// Removes only the Orders row. Its lines in OrderProduct and its reviews in
			// OrderReview are deleted only by DeleteOrderProduct and DeleteOrderReviews.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("DELETE FROM Orders WHERE OrderID = " + orderID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}

		public OleDbDataReader GetOrders(int memberID)
		{
			// Returns one member's orders, newest ID first. The reader owns the connection and
			// must be closed by the caller.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM Orders where MemberID=" + memberID + " ORDER BY OrderID DESC",myConnection);
			myConnection.Open();
			return(myCommand.ExecuteReader(CommandBehavior.CloseConnection));
		}
		
		public DataTable GetOrdersTable(int memberID)
		{
			// Any exception is swallowed. If Fill never created the "Orders" table, the DataSet
			// name lookup returns null, so callers must handle a null table as well as an empty
			// one.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter myCommand=new OleDbDataAdapter("SELECT * FROM Orders where MemberID=" + memberID + " ORDER BY OrderID DESC",myConnection);
			DataSet myDataSet=new DataSet();

			try
			{
				myConnection.Open();
				myCommand.Fill(myDataSet,"Orders");
			}
			catch
			{}
			finally
			{
				myConnection.Close();
			}
			return myDataSet.Tables["Orders"];
		}

		public DataTable GetOrdersTable(int memberID,string orderNo)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// OrderNo is matched as a substring through the positional parameter. A null orderNo
			// concatenates to "%%", which matches every non-null OrderNo for the member.
			OleDbDataAdapter myCommand=new OleDbDataAdapter("SELECT * FROM Orders where MemberID=" + memberID + " and OrderNo like ? ORDER BY OrderID DESC",myConnection);
			myCommand.SelectCommand.Parameters.AddWithValue("@OrderNo","%" + orderNo + "%");
			DataSet myDataSet=new DataSet();

			try
			{
				myConnection.Open();
				myCommand.Fill(myDataSet,"Orders");
			}
			catch
			{}
			finally
			{
				myConnection.Close();
			}
			return myDataSet.Tables["Orders"];
		}
		public DataTable GetOrdersTable(string orderNo)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// Same substring search as above, but across all members.
			OleDbDataAdapter myCommand=new OleDbDataAdapter("SELECT * FROM Orders where OrderNo like ? ORDER BY OrderID DESC",myConnection);
			myCommand.SelectCommand.Parameters.AddWithValue("@OrderNo","%" + orderNo + "%");
			DataSet myDataSet=new DataSet();

			try
			{
				myConnection.Open();
				myCommand.Fill(myDataSet,"Orders");
			}
			catch
			{}
			finally
			{
				myConnection.Close();
			}
			return myDataSet.Tables["Orders"];
		}

		/// <summary>
		/// 获取订单产品项目
		/// </summary>
		/// <param name="orderID"></param>
		/// <returns></returns>
		public OleDbDataReader GetOrderItems(int orderID)
		{
			// Returns all lines of one order. The reader owns the connection and must be closed by
			// the caller.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM OrderProduct WHERE OrderID = " + orderID + " ORDER BY OrderID DESC",myConnection);
			myConnection.Open();
			return(myCommand.ExecuteReader(CommandBehavior.CloseConnection));
		}
	
		public OleDbDataReader SearchOrders(string keys)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// keys is placed as raw SQL text between the table name and ORDER BY. It must be empty
			// or a complete clause such as a WHERE condition.
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM Orders " + keys + " ORDER BY OrderID DESC",myConnection);
			myConnection.Open();
			return(myCommand.ExecuteReader(CommandBehavior.CloseConnection));
		}

		public DataSet SearchOrdersTable(string keys)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// Fill opens and closes the connection itself when the connection is closed, so no
			// explicit Open is needed. Exceptions propagate to the caller.
			OleDbDataAdapter myCommand=new OleDbDataAdapter("SELECT * FROM Orders " + keys + " ORDER BY OrderID DESC",myConnection);
			DataSet myDataSet=new DataSet();
			// The order rows go into a table named "Products", so callers must look them up by
			// that name or by index 0.
			myCommand.Fill(myDataSet,"Products");
			myConnection.Close();
			return myDataSet;
		}

		public OleDbDataReader GetNewOrders()
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// New orders are those neither confirmed nor cancelled.
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM Orders where IsConfirmed=0 and IsCancelled=0 ORDER BY OrderID DESC",myConnection);
			myConnection.Open();
			return(myCommand.ExecuteReader(CommandBehavior.CloseConnection));
		}

		public int GetOrderCount(int dateDiff)
		{
			string testStr = "";
			// The DbType app setting picks the datediff syntax. "SqlServer" uses day and
			// getdate(), and any other value uses the 'd' and date() form. The setting must exist,
			// because Trim is called on it directly.
			if (System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim() == "SqlServer") 
				testStr = "datediff(day,OrderTime,getdate())";
			else
				testStr = "datediff('d',OrderTime,date())";
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// Counts non-cancelled orders placed exactly dateDiff days before today: 0 means today
			// and 1 means yesterday.
			OleDbCommand myCommand=new OleDbCommand("SELECT COUNT(*) FROM Orders WHERE IsCancelled=0 and " + testStr + "=" + dateDiff,myConnection);
			myConnection.Open();
			int count=int.Parse(myCommand.ExecuteScalar().ToString());
			myConnection.Close();
			return count;
		}

		public decimal GetSellTotal(int dateDiff)
		{
			string testStr = "";
			if (System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim() == "SqlServer") 
				testStr = "datediff(day,OrderTime,getdate())";
			else
				testStr = "datediff('d',OrderTime,date())";

			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// Sums TotalPrice for non-cancelled orders with PayStatus 2 on that single day.
			OleDbCommand myCommand=new OleDbCommand("SELECT SUM(TotalPrice) FROM Orders WHERE IsCancelled=0 and PayStatus=2 and " + testStr + "=" + dateDiff,myConnection);
			decimal total=0;
			myConnection.Open();
			try
			{
				// SUM over no rows is NULL, whose empty text makes decimal.Parse throw. The catch
				// then leaves total at 0.
				total=decimal.Parse(myCommand.ExecuteScalar().ToString());
			}
			catch
			{}
			finally
			{
				myConnection.Close();
			}
			return total;
		}

		public decimal GetTimeSellTotal(int hour)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// Groups by hour of day (0 to 23) across all dates, with no DbType switch, so only
			// this DATEPART syntax is used. No match, a NULL sum or any failure returns 0.
			OleDbCommand myCommand=new OleDbCommand("SELECT SUM(TotalPrice) FROM Orders WHERE IsCancelled=0 and PayStatus=2 and  DATEPART(hh,OrderTime) =" + hour,myConnection);
			
			
			myConnection.Open();
			try
			{
				decimal total=decimal.Parse(myCommand.ExecuteScalar().ToString());
				myConnection.Close();
				return total;
			}
			catch
			{
				myConnection.Close();
				return 0;
			}
			
		}

		/// <summary>
		/// 删除订单产品项目
		/// </summary>
		/// <param name="orderID"></param>
		public int DeleteOrderProduct(int orderID)
		{
			// Deletes every line of the order. The OrderProductItem rows that point to those lines
			// are not touched here.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("DELETE FROM OrderProduct WHERE OrderID = " + orderID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// 删除该订单的评论
		/// </summary>
		/// <param name="orderID"></param>
		public int DeleteOrderReviews(int orderID)
		{
			// Deletes every review row with this OrderID. It returns the count removed, or -1 on
			// exception.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("DELETE FROM OrderReview WHERE OrderID = " + orderID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}


		public string GetOrderManageHistory(int orderID)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// Returns an empty string when the order is missing (the null result's ToString throws
			// and is caught) or when the column is NULL.
			OleDbCommand myCommand=new OleDbCommand("SELECT ManageHistory FROM Orders WHERE OrderID = " + orderID,myConnection);
			string ManageHistory="";
			try
			{
				myConnection.Open();
				ManageHistory=myCommand.ExecuteScalar().ToString();
			}
			catch
			{
			}
			finally
			{
				myConnection.Close();
			}
			return ManageHistory;
			
		}
		public string GetOrderManageHistory(string orderNo)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// Same as above but matched on the exact OrderNo. If several orders share the number,
			// ExecuteScalar uses the first row returned.
			OleDbCommand myCommand=new OleDbCommand("SELECT ManageHistory FROM Orders WHERE OrderNo = ?",myConnection);
			myCommand.Parameters.AddWithValue("@OrderNo",orderNo ?? "");
			string ManageHistory="";
			try
			{
				myConnection.Open();
				ManageHistory=myCommand.ExecuteScalar().ToString();
			}
			catch
			{
			}
			finally
			{
				myConnection.Close();
			}
			return ManageHistory;
			
		}

		public int UpdateOrderManager(int orderID,int memberID)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// Writes the member ID into LastModify, the value that GetOrderManagerMemberID reads
			// back.
			OleDbCommand myCommand=new OleDbCommand("UPDATE Orders SET LastModify = " + memberID + " WHERE OrderID = " + orderID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}

		public int UpdateOrderPayStatus(int orderID,int payStatus,string newManageHistory)
		{
			// Appends to the existing history with a "<br>" separator: "a" plus "b" becomes
			// "a<br>b". An empty history therefore starts with "<br>". The read and the write use
			// separate connections and are not covered by the lock.
			newManageHistory=this.GetOrderManageHistory(orderID) + "<br>" + newManageHistory;
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("UPDATE Orders SET PayStatus = " + payStatus + ",ManageHistory = '" + newManageHistory.Replace("'","''") + "' WHERE OrderID = " + orderID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// Unlike the long UpdateOrder, this overload takes memberID first and orderID second. It
		/// sets the status flags and LastModify, and appends to ManageHistory in the same way as
		/// the pay-status update above.
		/// </summary>
		public int UpdateOrder(int memberID,int orderID,bool isConfirmed,int payStatus,int shippingStatus,bool isFinished,bool isCancelled,string newManageHistory)
		{
			newManageHistory=this.GetOrderManageHistory(orderID) + "<br>" + newManageHistory;
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("UPDATE Orders SET IsConfirmed = " + (isConfirmed?"1":"0") + ",PayStatus = " + payStatus + ",ShippingStatus = " + shippingStatus + ",IsFinished = " + (isFinished?"1":"0") + ",IsCancelled = "+(isCancelled?"1":"0")+",LastModify = " + memberID + ",ManageHistory = '" + newManageHistory.Replace("'","''") + "' WHERE OrderID = " + orderID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}

		/// <summary>
		/// Sets PayStatus by order number without touching ManageHistory. It returns the number of
		/// rows with that OrderNo, or -1 on exception.
		/// </summary>
		public int UpdateOrderPayStatus(string orderNo,int payStatus)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("UPDATE Orders SET PayStatus = " + payStatus + " WHERE OrderNo = ?",myConnection);
			myCommand.Parameters.AddWithValue("@OrderNo",orderNo ?? "");
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}
		/// <summary>
		/// Sets ShippingStatus by order number, with the same return rules as the pay-status update
		/// by number.
		/// </summary>
		public int UpdateOrderShippingStatus(string orderNo,int shippingStatus)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("UPDATE Orders SET ShippingStatus = " + shippingStatus + " WHERE OrderNo = ?",myConnection);
			myCommand.Parameters.AddWithValue("@OrderNo",orderNo ?? "");
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}
		/// <summary>
		/// Sets IsConfirmed to 1 or 0 by order number, with the same return rules as the other
		/// updates by number.
		/// </summary>
		public int UpdateOrderIsConfirmed(string orderNo,bool isConfirmed)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("UPDATE Orders SET IsConfirmed = " + (isConfirmed?"1":"0") + " WHERE OrderNo = ?",myConnection);
			myCommand.Parameters.AddWithValue("@OrderNo",orderNo ?? "");
			int result=0;
			try
			{
				myConnection.Open();
				result=myCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				myConnection.Close();
			}
			return result;
		}
		public DataSet GetMaxSaleProduct(int topNumber)
		{
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			// Ranks products by total quantity across all order lines, whatever the order's
			// status. The first column is the unnamed sum, the second is ProductID, and the result
			// goes into a table named "Products".
			OleDbDataAdapter myCommand=new OleDbDataAdapter("select top " + topNumber + " sum(Quantity),ProductID from OrderProduct  group by ProductID order by sum(Quantity) desc",myConnection);
			DataSet myDataSet=new DataSet();
			myConnection.Open();
			myCommand.Fill(myDataSet,"Products");
			myConnection.Close();
			return myDataSet;
		}
		//文本定制项目
		/// <summary>
		/// 获取订单产品组件详细信息
		/// </summary>
		/// <param name="orderProductItemID"></param>
		/// <returns></returns>
		public OrderProductItemDetails GetOrderProductItemDetails(int orderProductItemID)
		{
			// Loads one custom-item row by ordinal. A missing row returns an
			// OrderProductItemDetails with no fields set, and any NULL column makes its typed
			// getter throw.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT OrderProductItemID,OrderProductID,Quantity,FieldItemID,FieldItemName,ItemPrice,AddTime FROM OrderProductItem WHERE	OrderProductItemID = " + orderProductItemID,myConnection);
			myConnection.Open();
			OleDbDataReader myReader=myCommand.ExecuteReader();
			OrderProductItemDetails op=new OrderProductItemDetails();
			if(myReader.HasRows)
			{
				myReader.Read();
				op.OrderProductItemID=orderProductItemID;
				op.OrderProductID=myReader.GetInt32(1);
				op.Quantity=myReader.GetInt32(2);
				op.FieldItemID=myReader.GetInt32(3);
				op.FieldItemName=myReader.GetString(4);
				op.ItemPrice=myReader.GetDecimal(5);
				op.AddTime=myReader.GetDateTime(6);
			}
			myConnection.Close();
			return op;
		}

		/// <summary>
		/// 获取订单产品组件
		/// </summary>
		/// <param name="orderProductID"></param>
		/// <returns></returns>
		public OleDbDataReader GetOrderProductItems(int orderProductID)
		{
			// Returns all custom-item rows of one order line in ascending ID order. The reader
			// owns the connection and must be closed by the caller.
			OleDbConnection myConnection=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT * FROM OrderProductItem WHERE OrderProductID = " + orderProductID + " ORDER BY OrderProductItemID",myConnection);
			myConnection.Open();
			return(myCommand.ExecuteReader(CommandBehavior.CloseConnection));
		}
	}
}
