using System;
using System.Windows.Forms;
using Swish;

namespace SwishTestTool
{
    /// <summary>
    /// The paying customer: pays an amount to a Swish number, or refunds a transaction, through
    /// SwishTestRequester, and shows the requester's trace.
    /// </summary>
    public class SwishTestForm : Form
    {
        SwishTestRequester m_Requester;

        public SwishTestForm()
        {
            InitializeComponent();
            // Made after the form's controls exist, so the requester posts its replies to this
            // thread.
            m_Requester = new SwishTestRequester(m_CustomerName.Text, m_CustomerMobile.Text);
            m_Requester.TraceEvent += (sender, e) => m_Trace.AppendText(e.TraceMsg + "\r\n");
        }

        void m_Purchase_Click(object sender, EventArgs e)
        {
            m_Requester.customerName = m_CustomerName.Text;
            m_Requester.customerNbr = m_CustomerMobile.Text;
            // The Swish number is read from its box on every click, so edits between purchases
            // take effect.
            m_Requester.SetSwishNr(m_SwishNumber.Text);
            m_Requester.SetupPurchase(m_Amount.Text, m_Message.Text);
        }

        void m_Refund_Click(object sender, EventArgs e)
        {
            m_Requester.SetSwishNr(m_SwishNumber.Text);
            // A refund passes the transaction id where a purchase passes the message, and does not
            // update the customer fields.
            m_Requester.SetupRefund(m_Amount.Text, m_TransactionId.Text);
        }

        /// <summary>
        /// The label sits 3 pixels below the box's y so their text lines up; callers space rows 26
        /// pixels apart.
        /// </summary>
        TextBox AddRow(string text, string name, string value, int y)
        {
            Controls.Add(new Label() { Text = text, Location = new System.Drawing.Point(12, y + 3), AutoSize = true });
            TextBox box = new TextBox() { Name = name, Text = value, Location = new System.Drawing.Point(130, y), Size = new System.Drawing.Size(200, 20) };
            Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.m_CustomerName = AddRow("Customer name", "m_CustomerName", "Anna Berg", 12);
            this.m_CustomerMobile = AddRow("Customer mobile", "m_CustomerMobile", "0701234567", 38);
            this.m_SwishNumber = AddRow("Swish number", "m_SwishNumber", "", 64);
            this.m_Amount = AddRow("Amount", "m_Amount", "125.00", 90);
            this.m_Message = AddRow("Message", "m_Message", "", 116);
            this.m_TransactionId = AddRow("Transaction id", "m_TransactionId", "", 142);
            this.m_Purchase = new Button() { Name = "m_Purchase", Text = "Purchase", Location = new System.Drawing.Point(130, 172) };
            this.m_Purchase.Click += new System.EventHandler(this.m_Purchase_Click);
            this.m_Refund = new Button() { Name = "m_Refund", Text = "Refund", Location = new System.Drawing.Point(215, 172) };
            this.m_Refund.Click += new System.EventHandler(this.m_Refund_Click);
            this.m_Trace = new TextBox() { Name = "m_Trace", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical,
                Location = new System.Drawing.Point(12, 205), Size = new System.Drawing.Size(560, 240) };
            this.Controls.Add(this.m_Purchase);
            this.Controls.Add(this.m_Refund);
            this.Controls.Add(this.m_Trace);
            this.ClientSize = new System.Drawing.Size(584, 457);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SwishTestForm";
            this.Text = "Swish Test Tool";
        }

        private TextBox m_CustomerName;
        private TextBox m_CustomerMobile;
        private TextBox m_SwishNumber;
        private TextBox m_Amount;
        private TextBox m_Message;
        private TextBox m_TransactionId;
        private Button m_Purchase;
        private Button m_Refund;
        private TextBox m_Trace;
    }
}
