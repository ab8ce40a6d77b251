// ElraTor's pages: posts JSON to the ASMX script services and fills the pages' tables and forms with the rows.

// Calls a service method with the arguments; done gets the rows that it answers, or null where it failed.
function callService(method, args, done) {
    var request = new XMLHttpRequest();
    request.open('POST', method);
    request.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
    request.onloadend = function () {
        var d = request.status == 200 ? JSON.parse(request.responseText).d : null;
        done(d == null ? null : JSON.parse(d));
    };
    request.send(JSON.stringify(args));
}

function showMessage(text) {
    document.getElementById('message').textContent = text;
}

// Fills the table body #rows with every row that the method answers; pick(row) runs when a row is clicked.
function showRows(method, pick) {
    callService(method, {}, function (rows) {
        var body = document.getElementById('rows');
        body.innerHTML = '';
        if (rows == null) return showMessage('Loading failed.');
        rows.forEach(function (row) {
            var line = body.insertRow();
            for (var column in row) line.insertCell().textContent = row[column] == null ? '' : row[column];
            if (pick) line.onclick = function () { pick(row); };
        });
    });
}

// The table of all rows and the form #editForm, whose fields are named as the columns: picking a row fills
// the form; saving sends each field as 'i' + letter + its name to insert, or, where the id is set, as 'u' + ... to update.
function editPage(service, getAll, insert, update, letter) {
    var form = document.getElementById('editForm');
    var reload = function () {
        showRows(service + getAll, function (row) {
            for (var column in row) if (form.elements[column]) form.elements[column].value = row[column] == null ? '' : row[column];
        });
    };
    form.onsubmit = function () {
        var editing = form.elements['id'].value != '', args = {};
        for (var i = 0; i < form.elements.length; i++) {
            var field = form.elements[i];
            if (field.name && (editing || field.name != 'id'))
                args[(editing ? 'u' : 'i') + letter + field.name] = field.name == 'id' ? Number(field.value) : field.value;
        }
        callService(service + (editing ? update : insert), args, function (rows) {
            showMessage(rows == null ? 'Saving failed.' : 'Saved.');
            if (rows != null) form.reset();
            reload();
        });
        return false;
    };
    reload();
}
